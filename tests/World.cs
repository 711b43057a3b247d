using System;
using System.Reflection;
using Example;
using static Example.Levels;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine with the game's levels registered and no input held.</summary>
public abstract class World
{
    protected World()
    {
        Host.Reset();
        foreach (FieldInfo input in typeof(GasScript).GetFields(BindingFlags.Public | BindingFlags.Static))
            input.SetValue(null, Activator.CreateInstance(input.FieldType));
        mobileDirection._egim = 0;
        StartApp.StartAppWrapper.asked.Clear();
        UnityEngine.Random.seed = 1;
        Levels.Register();
    }

    /// <summary>Picks the mode on the menu and stores the control mode, then runs the race level's first frame.</summary>
    protected static RaceManager Race(TypeSwitch.raceType mode, int control = 0)
    {
        Application.LoadLevel(1);
        Find<TypeSwitch>(button => button.myRaceType == mode).gameObject.SendMessage("OnClick");
        PlayerPrefs.SetInt("_control", control);
        Application.LoadLevel(2);
        Host.Frame();
        return Find<RaceManager>();
    }

    protected static VehicleParent Player => Find<HUDScript>().targetScript;
    protected static GasScript Gas => Find<GasScript>();
    protected static Collider Body(VehicleParent car) => car.transform.FindChild("Body").GetComponent<Collider>();
    protected static WheelCollider Wheel(VehicleParent car, string corner) => car.transform.FindChild("suspension" + corner).GetComponent<WheelCollider>();

    protected static void Touch(params Touch[] touches)
    {
        Host.SetTouches(touches);
        Host.Frame();
    }

    protected static Touch On(GUITexture control, TouchPhase phase, int finger = 0) => Levels.TouchOn(control, phase, finger);
}
