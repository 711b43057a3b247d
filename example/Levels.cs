/*
 * Builds the game's three levels in code and registers them with Host under the indices
 * Application.LoadLevel takes: 0 start-up, 1 menu, 2 race. Each builder creates objects through
 * Make, adds the game's components and fills their fields before the host runs them. The race
 * level assembles the player car with Car, its HUD and touch controls through Controls, an AI
 * rival kept as a prefab, a checkpoint, a finish and a waypoint path. Find and TouchOn let Program
 * reach the built objects and press their controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The game's three levels, built from its scripts with only the objects they look up. These
    /// builders stand in for Unity's scene files: each makes a level's objects and sets the fields
    /// an editor would; the engine stand-in then runs Awake and Main on them.
    /// </summary>
    public static class Levels
    {
        /// <summary>Where the start-up level's online check looks; Program points it at this machine.</summary>
        public static string onlineAddress = "http://127.0.0.1:9/";

        // Screen positions (fractions of the screen) of GasScript's touch controls.
        static readonly Dictionary<string, Vector2> controlPlaces = new Dictionary<string, Vector2>
        {
            ["gasPedal"] = new Vector2(0.93f, 0.2f), ["frenPedal"] = new Vector2(0.7f, 0.2f),
            ["handBrakeTexture"] = new Vector2(0.5f, 0.2f), ["handBrakeLeft"] = new Vector2(0.2f, 0.2f),
            ["left"] = new Vector2(0.1f, 0.5f), ["right"] = new Vector2(0.3f, 0.5f), ["boostButton"] = new Vector2(0.5f, 0.5f),
            ["shiftUp"] = new Vector2(0.9f, 0.6f), ["shiftDown"] = new Vector2(0.75f, 0.6f),
            ["home"] = new Vector2(0.05f, 0.9f), ["settings"] = new Vector2(0.15f, 0.9f), ["restart"] = new Vector2(0.25f, 0.9f),
            ["reSpawn"] = new Vector2(0.35f, 0.9f), ["cameraTexture"] = new Vector2(0.45f, 0.9f), ["mirror"] = new Vector2(0.55f, 0.9f),
            ["f1"] = new Vector2(0.65f, 0.9f),
        };

        /// <summary>
        /// Must run before any Application.LoadLevel call, because the levels are reached only
        /// through these indices.
        /// </summary>
        public static void Register()
        {
            Host.Register(0, StartUp);
            Host.Register(1, Menu);
            Host.Register(2, Race);
        }

        /// <summary>A new object standing at its parent, as one made under it in a scene does.</summary>
        public static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
        {
            var go = new GameObject(name) { tag = tag };
            // The parent is set first and the local position is zeroed after it, so the object
            // sits exactly on its parent; callers that need another spot set the position
            // afterwards.
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            return go;
        }

        /// <summary>The first active component of a type, or the first that fits; null if none.</summary>
        public static T Find<T>(Func<T, bool> which = null) where T : UnityEngine.Object =>
            ((T[]) UnityEngine.Object.FindObjectsOfType(typeof(T))).FirstOrDefault(which ?? (found => true));

        /// <summary>A touch in the middle of a control as GasScript has sized it.</summary>
        public static Touch TouchOn(GUITexture control, TouchPhase phase, int finger = 0)
        {
            // Mirrors GUITexture.HitTest's rect: the screen fraction scaled by the screen size,
            // plus the inset's offset, plus half its size. With the inset Controls gives, (-40,
            // -40, 80, 80), the gas pedal at (0.93, 0.2) on a 1000 by 500 screen lands at x 930 -
            // 40 + 40 = 930 and y 100 - 40 + 40 = 100.
            Vector3 p = control.transform.position;
            Rect inset = control.pixelInset;
            var centre = new Vector2(p.x * Screen.width + inset.x + inset.width / 2, p.y * Screen.height + inset.y + inset.height / 2);
            return new Touch { fingerId = finger, position = centre, phase = phase };
        }

        /// <summary>
        /// AudioSource counts a clip as playing until its length has passed, so the length matters
        /// even though nothing is heard.
        /// </summary>
        static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

        /// <summary>
        /// Makes a child object of the parent carrying one component and returns that component.
        /// </summary>
        static T Widget<T>(Transform parent, string name) where T : Component => Make(name, parent).AddComponent<T>();

        static void StartUp()
        {
            Make("Start").AddComponent<StartGame>();
            // The address is read here, so Program must set onlineAddress before this level loads.
            Make("Online check").AddComponent<InternetController>().address = onlineAddress;
            Make("Ads").AddComponent<StartAppLoader>();
            GameObject music = Make("Music");
            // The music object carries DontDestroy, with its level field set to 1, alongside its
            // player and clips.
            music.AddComponent<DontDestroy>().level = 1;
            MusicChanger changer = music.AddComponent<MusicChanger>();
            changer.source = music.AddComponent<AudioSource>();
            changer.audioC = new[] { Clip("Night Drive", 120), Clip("Full Throttle", 95) };
        }

        static void Menu()
        {
            // Makes one button per race type; Program picks the Race button by myRaceType.
            foreach (TypeSwitch.raceType mode in Enum.GetValues(typeof(TypeSwitch.raceType)))
                Make(mode + " button").AddComponent<TypeSwitch>().myRaceType = mode;
            GameObject panel = Make("Settings");
            SetSettings settings = panel.AddComponent<SetSettings>();
            // The settings script's root panel is the settings object itself.
            settings._uiroot = panel.AddComponent<UIPanel>();
            settings.volume = Widget<UISlider>(panel.transform, "Volume");
            settings.smartCar = Widget<UIToggle>(panel.transform, "Smart cars");
            settings.DAMAGE = Widget<UIToggle>(panel.transform, "Damage");
            settings.control = Widget<UIPopupList>(panel.transform, "Control");
            // The options the control list offers; Program later picks "Sensor" from it.
            settings.control.items = new List<string> { "Buton", "Sensor", "Direksiyon" };
            settings.quality = Widget<UIPopupList>(panel.transform, "Quality");
            settings.qualityName = Widget<UILabel>(panel.transform, "Quality name");
            settings.warningPanel = Make("Warning").AddComponent<UIPanel>();
            // The warning panel starts fully transparent.
            settings.warningPanel.alpha = 0;
            GameObject spoiler = Make("Spoiler colour");
            SpoilerColorSlider colour = spoiler.AddComponent<SpoilerColorSlider>();
            // UISliderColors reads the UISlider on its own object, so both must be added to the
            // same object.
            colour.sliderValue = spoiler.AddComponent<UISlider>();
            colour.slider = spoiler.AddComponent<UISliderColors>();
            colour.carMat = new Material { name = "Car paint" };
            GameObject sprite = Make("Car_01");
            sprite.AddComponent<UnityEngine.UI.Image>();
            sprite.AddComponent<SetSprite>();
        }

        static void Race()
        {
            RaceManager race = Make("Race").AddComponent<RaceManager>();
            race.spawnPoint = Make("Spawn").transform;
            // Two racers are asked for, while the winners array leaves three places.
            race.racersLenght = 2;
            race.isLikeADrunk = true;
            race.winners = new VehicleParent[3];
            // The checkpoint stands at z 100, halfway to the finish at z 200; each trigger is a 20
            // by 5 by 1 box.
            race.finish = Trigger("Finish", 200).AddComponent<Finish>();
            race.cp = Trigger("CheckPoint", 100).AddComponent<CheckPoint>();
            // Program reads the first light's texture name each frame to follow the countdown.
            race.lightTexture = new Texture2D[] { new Texture2D { name = "Green" }, new Texture2D { name = "Yellow" }, new Texture2D { name = "Red" } };
            race.lightGUI = new GameObject[3];
            race.winPanels = new UIPanel[3];
            for (int i = 0; i < 3; i++)
            {
                race.lightGUI[i] = Make("Light " + (i + 1));
                race.lightGUI[i].AddComponent<GUITexture>();
                race.winPanels[i] = Make("Win " + (i + 1)).AddComponent<UIPanel>();
                // Win panels start inactive; Program looks for the one that becomes active after
                // the finish.
                race.winPanels[i].gameObject.SetActive(false);
            }
            race.wastedPrefabs = Make("Wasted");
            race.wastedPrefabs.SetActive(false);

            VehicleParent player = Car("Player car", false, Vector3.zero);
            player.tag = "Car";
            CarConstructor constructor = player.gameObject.AddComponent<CarConstructor>();
            GameObject body = Make("Car_01 body");
            foreach (string corner in new[] { "FL", "FR", "RL", "RR" })
                Make("Wheel_" + corner, body.transform).transform.position = Corner(corner, 0.9f, -0.35f, 1.4f);
            // The body with its wheel markers becomes a prefab, the only entry in CarConstructor's
            // cars.
            Host.Prefab(body);
            constructor.cars = new[] { body };
            GameObject lights = Make("Light", player.transform);
            // Eight lights under one child named "Light" of the player car.
            foreach (string light in new[] { "RSignal", "LSignal", "RFrontSignal", "LFrontSignal", "RBackSignal", "LBackSignal", "RStop", "LStop" })
                Make(light, lights.transform).AddComponent<Light>();
            HUDScript hud = Make("HUD").AddComponent<HUDScript>();
            hud.targetScript = player;
            // HUD and controls share the player car through hud.targetScript.
            race.buttons = Controls(hud);

            GameObject rival = Car("Rival", true, Vector3.zero).gameObject;
            rival.AddComponent<AICarScript>().isRacer = true;
            // The rival is made a prefab and serves as both the racer and the police prefab.
            Host.Prefab(rival);
            race.racerPrefabs = new[] { rival.GetComponent<AICarScript>() };
            race.policePrefabs = race.racerPrefabs;

            GameObject path = Make("Path", null, "Waypoint");
            path.AddComponent<AIPath>().drawGizmos = true;
            for (int i = 1; i <= 4; i++)
                Make("Waypoint " + i, path.transform).transform.position = new Vector3(i % 2 == 0 ? 3 : -3, 0, 50 * i);
        }

        /// <summary>
        /// The second letter picks left (negative x) or right, the first picks front (positive z)
        /// or back; the name needs at least two characters.
        /// </summary>
        public static Vector3 Corner(string corner, float x, float y, float z) =>
            new Vector3(corner[1] == 'L' ? -x : x, y, corner[0] == 'F' ? z : -z);

        static GameObject Trigger(string name, float z)
        {
            GameObject trigger = Make(name);
            trigger.transform.position = new Vector3(0, 0, z);
            trigger.AddComponent<Collider>().size = new Vector3(20, 5, 1);
            return trigger;
        }

        /// <summary>
        /// A car root with its body collider (tagged "Car"), engine and four suspensions, each with
        /// its wheel collider and settings, the wheel holder as first child, and a WheelEnhance capsule.
        /// Front wheels steer; rear wheels take the handbrake.
        /// </summary>
        public static VehicleParent Car(string name, bool ai, Vector3 position)
        {
            GameObject root = Make(name);
            root.transform.position = position;
            root.AddComponent<Rigidbody>();
            // CheckPoint and Finish look up VehicleParent on the collider's root, so Body must
            // stay a child of the car root.
            Make("Body", root.transform, "Car").AddComponent<Collider>().size = new Vector3(2, 1.5f, 4);
            VehicleParent car = root.AddComponent<VehicleParent>();
            car.ai = ai;
            car.engine = Make("Engine", root.transform);
            foreach (string corner in new[] { "FL", "FR", "RL", "RR" })
            {
                GameObject suspension = Make("suspension" + corner, root.transform);
                // Set after Make, which zeroed the local position.
                suspension.transform.localPosition = Corner(corner, 0.8f, -0.3f, 1.3f);
                // Wheels start grounded, so TrackStunts sees a grounded car unless the host
                // changes this.
                suspension.AddComponent<WheelCollider>().isGrounded = true;
                suspension.AddComponent<CarWheelScript>();
                CarWheelColScript setting = suspension.AddComponent<CarWheelColScript>();
                setting.steered = corner[0] == 'F';
                setting.ebrake = corner[0] == 'R';
                // Made before the capsule, so it is the suspension's first child.
                Make("Wheel holder", suspension.transform);
                GameObject capsule = Make("Capsule", suspension.transform);
                capsule.AddComponent<CapsuleCollider>();
                capsule.AddComponent<WheelEnhance>();
            }
            return car;
        }

        /// <summary>GasScript's object with its touch controls, HUD texts, horn and steering wheel.</summary>
        static GameObject Controls(HUDScript hud)
        {
            // Each public GasScript field of type GUITexture gets a child named after the field
            // and placed from controlPlaces; a field name missing from that dictionary makes its
            // indexer throw.
            GameObject buttons = Make("Buttons");
            GasScript gas = buttons.AddComponent<GasScript>();
            gas.hud = hud;
            foreach (FieldInfo field in typeof(GasScript).GetFields())
            {
                if (field.FieldType != typeof(GUITexture)) continue;
                GameObject control = Make(field.Name, buttons.transform);
                control.transform.position = controlPlaces[field.Name];
                GUITexture texture = control.AddComponent<GUITexture>();
                // An 80-pixel square centred on the control's point.
                texture.pixelInset = new Rect(-40, -40, 80, 80);
                field.SetValue(gas, texture);
            }
            gas.bestScore = Widget<UILabel>(buttons.transform, "Best score");
            gas.stuntScore = Widget<TextMesh>(buttons.transform, "Stunt score");
            gas.smallStuntScore = Widget<TextMesh>(buttons.transform, "Small stunt score");
            // The horn is a root object tagged "Horn", not a child of the buttons.
            gas.horn = Make("Horn", null, "Horn").AddComponent<AudioSource>();
            gas.hornClip = Clip("Horn", 1);
            gas.direction = Widget<mobileDirection>(buttons.transform, "Steering wheel");
            gas.direction.RectX = 200;
            gas.direction.RectY = 200;
            gas.direction.direksiyonTexture = new Texture2D { name = "Steering wheel" };
            return buttons;
        }
    }
}
