/*
 * Exercises the driving side of the game end to end. Each test builds a scene through the World
 * base and the Levels helpers (Race, Player, Gas, Wheel, Touch, Make, Car), feeds input through
 * Host tilt, touches, screen size and frame time, and steps frames with Host.Frame. It then checks
 * the car's inputs, wheel colliders and capsules, lights, GasScript's static inputs, stored
 * PlayerPrefs and drawn output. The order of steps is part of what is checked: a tilt set before
 * Race is the start pose, values stored after Race must still be picked up on a later frame, and
 * objects that must outlive a level load are marked with DontDestroyOnLoad first.
 */
using System;
using System.Linq;
using Example;
using static Example.Levels;
using UnityEngine;
using Xunit;

public class DrivingTests : World
{
    /// <summary>
    /// Writes the three suspension prefs the car reads, and only Helezon differs between callers.
    /// The tests expect a suspension distance 0.6 below Helezon (0.9 gives 0.3, 0.8 gives 0.2),
    /// Camber 0.5 to come back as a camber factor of 10, and SuspensionType 2.7 to be truncated to
    /// type 2.
    /// </summary>
    static void StoreSuspension(float helezon)
    {
        PlayerPrefs.SetFloat("Helezon", helezon);
        PlayerPrefs.SetFloat("Camber", 0.5f);
        PlayerPrefs.SetFloat("SuspensionType", 2.7f);
    }

    [Fact]
    public void The_players_car_takes_GasScripts_inputs_to_its_wheels()
    {
        Race(TypeSwitch.raceType.Drift, control: 1);
        Host.Tilt(new Vector3(0.5f, 0, 0));
        // Gas is held while the handbrake is tapped, so after one frame the car should show full
        // throttle, the 0.5 tilt as steer, full e-brake and first gear.
        Touch(On(Gas.gasPedal, TouchPhase.Stationary), On(Gas.handBrakeLeft, TouchPhase.Began, 1));
        Host.Frame();
        VehicleParent car = Player;
        Assert.Equal((1f, 0.5f, 1f, 1), (car.accelInput, car.steerInput, car.ebrakeInput, car.gear));
        WheelCollider front = Wheel(car, "FL"), rear = Wheel(car, "RL");
        // Front wheels steer by steerInput × 30, so 0.5 gives 15 degrees. Both axles get 80 of
        // motor torque, and only the rear takes the 100 of handbrake torque.
        Assert.Equal((15f, 80f, 0f), (front.steerAngle, front.motorTorque, front.brakeTorque));
        Assert.Equal((0f, 80f, 100f), (rear.steerAngle, rear.motorTorque, rear.brakeTorque));
    }

    [Fact]
    public void An_AI_racer_steers_its_car_and_the_angle_reaches_the_wheels_and_their_capsules()
    {
        RaceManager race = Race(TypeSwitch.raceType.Race);
        // Twenty frames give the AI time to settle on a negative steer before the wheel angle is
        // read.
        Host.Frame(20);
        VehicleParent rival = race.racers.Single(car => car.ai);
        Assert.True(rival.steerInput < 0);
        Transform suspension = rival.transform.FindChild("suspensionFR");
        float angle = suspension.GetComponent<WheelCollider>().steerAngle;
        Assert.Equal(rival.steerInput * 30, angle, 4);
        // localEulerAngles reports angles in 0..360, so a steer of −12 reads back as 348; 348 −
        // (−12) = 360, and the modulo folds that to 0.
        Assert.Equal(0, (suspension.FindChild("Capsule").localEulerAngles.y - angle) % 360, 3);
    }

    [Fact]
    public void A_drift_and_a_jump_reach_the_stunt_scores()
    {
        Race(TypeSwitch.raceType.Drift);
        VehicleParent car = Player;
        // Fifty frames at a velocity of 10 along x must flag a drift, store 10 as MaxDrift and
        // show the best-score label fully opaque.
        car.rigidbody.velocity = new Vector3(10, 0, 0);
        Host.Frame(50);
        Assert.True(car.drifting);
        Assert.Equal((10f, 1f), (PlayerPrefs.GetFloat("MaxDrift"), Gas.bestScore.alpha));
        // Stopping the car and running one frame is expected to bank the drift as 1000 in
        // MaxScore1.
        car.rigidbody.velocity = Vector3.zero;
        Host.Frame();
        Assert.Equal(1000f, PlayerPrefs.GetFloat("MaxScore1"));
        // With every wheel off the ground, moving the car 4 up and 30 along z over one frame is
        // expected to record a 30 jump distance and a 4 height, store MaxJump and turn the stunt
        // label yellow.
        foreach (string corner in new[] { "FL", "FR", "RL", "RR" }) Wheel(car, corner).isGrounded = false;
        Host.Frame();
        car.transform.position += new Vector3(0, 4, 30);
        Host.Frame();
        Assert.Equal((30f, 4f), (car.airDistance, car.airHeight));
        Assert.Equal(30f, PlayerPrefs.GetFloat("MaxJump"));
        Assert.Equal(Color.yellow, Gas.stuntScore.color);
    }

    [Fact]
    public void The_stored_car_choice_is_built_on_the_vehicle_with_each_wheel_on_its_holder()
    {
        Race(TypeSwitch.raceType.Drift);
        VehicleParent car = Player;
        // Instantiate appends "(Clone)", so this finds the chosen body model as a child of the
        // car.
        Assert.NotNull(car.transform.FindChild("Car_01 body(Clone)"));
        foreach (string corner in new[] { "FL", "FR", "RL", "RR" })
        {
            Transform suspension = Wheel(car, corner).transform;
            // The suspension, the model wheel under its first child and the capsule must all lie
            // on this one body point, to 4 decimal places.
            Vector3 bodysWheel = Corner(corner, 0.9f, -0.35f, 1.4f);
            Assert.Equal(0, Vector3.Distance(bodysWheel, suspension.position), 4);
            Assert.Equal(0, Vector3.Distance(bodysWheel, suspension.GetChild(0).FindChild("Wheel_" + corner).position), 4);
            Assert.Equal(0, Vector3.Distance(bodysWheel, suspension.FindChild("Capsule").position), 4);
        }
    }

    [Fact]
    public void Controls_are_sized_from_the_screen_width_and_shown_for_the_control_mode_or_drag()
    {
        Host.ScreenSize(1600, 900);
        // Each case pairs a control mode with the names of the controls expected to be enabled, in
        // the array order used below; −1 stands for a drag race.
        var cases = new[] { (0, "left right handBrakeTexture boostButton"), (1, "handBrakeLeft boostButton"), (2, "handBrakeTexture boostButton wheel"), (-1, "shiftUp") };
        foreach ((int control, string shown) in cases)
        {
            // Math.Max turns −1 into 0, so the drag race starts with control 0.
            Race(control < 0 ? TypeSwitch.raceType.Drag : TypeSwitch.raceType.Drift, Math.Max(control, 0));
            GasScript gas = Gas;
            GUITexture[] controls = { gas.left, gas.right, gas.handBrakeTexture, gas.handBrakeLeft, gas.shiftUp, gas.boostButton };
            // Joins the enabled control names in array order and appends "wheel" when the
            // steering-wheel direction is on. The null added otherwise is filtered out, so the
            // string matches only when both the set of names and their order agree.
            string enabled = string.Join(" ", controls.Where(c => c.enabled).Select(c => c.name).Append(gas.direction.enabled ? "wheel" : null).Where(n => n != null));
            Assert.Equal(shown, enabled);
        }
        // Gas now refers to the last race, the drag one. The expected inset is x −160, y −(1600 /
        // 7.5 / 2) ≈ −106.67, width 160 and height 320.
        Assert.Equal(new Rect(-160, -(1600 / 7.5f / 2), 160, 320), Gas.gasPedal.pixelInset);
    }

    [Fact]
    public void Touches_set_the_static_inputs()
    {
        Race(TypeSwitch.raceType.Drift);
        GasScript gas = Gas;
        // Seven touches arrive in one call. The held left arrow and gas pedal give steer −1 and
        // throttle 1, the began taps on handbrake, boost, mirror and respawn set their flags, and
        // the horn starts.
        Touch(On(gas.reSpawn, TouchPhase.Began, 6), On(gas.left, TouchPhase.Stationary), On(gas.gasPedal, TouchPhase.Stationary, 1), On(gas.handBrakeTexture, TouchPhase.Began, 2),
            On(gas.boostButton, TouchPhase.Began, 3), On(gas.mirror, TouchPhase.Began, 4), On(gas.restart, TouchPhase.Began, 5));
        Assert.Equal((-1f, 1f, true, true, true, 1f), (GasScript.steerAxisStatic, GasScript.accelAxisStatic, GasScript.ebrakeButtonStatic, GasScript.boostButtonStatic, GasScript.lookBackButtonStatic, GasScript.respawnButtonStatic));
        Assert.Same(gas.handBrake2, gas.handBrakeTexture.texture);
        Assert.True(gas.horn.isPlaying);
        // Ending each hold clears its flag. Respawn drops to 0 because its button is no longer
        // touched, and the began tap on the camera texture sets the camera flag to 1.
        Touch(On(gas.cameraTexture, TouchPhase.Began, 5), On(gas.left, TouchPhase.Ended), On(gas.gasPedal, TouchPhase.Ended, 1), On(gas.handBrakeTexture, TouchPhase.Ended, 2),
            On(gas.boostButton, TouchPhase.Ended, 3), On(gas.mirror, TouchPhase.Ended, 4));
        Assert.Equal((0f, 0f, false, false, false, 0f, 1f), (GasScript.steerAxisStatic, GasScript.accelAxisStatic, GasScript.ebrakeButtonStatic, GasScript.boostButtonStatic, GasScript.lookBackButtonStatic, GasScript.respawnButtonStatic, GasScript.changeCamPosButtonStatic));
        // Holding the brake pedal alone gives throttle −1, and the camera flag falls back to 0
        // without a fresh tap.
        Touch(On(gas.frenPedal, TouchPhase.Stationary));
        Assert.Equal((-1f, 0f), (GasScript.accelAxisStatic, GasScript.changeCamPosButtonStatic));
        Touch(On(gas.gasPedal, TouchPhase.Moved));
        Assert.Equal(1f, GasScript.accelAxisStatic);
    }

    [Fact]
    public void A_drag_race_caps_the_car_steers_by_tilt_from_the_start_pose_and_shifts_one_gear_a_press()
    {
        // The tilt set before the race is the start pose and steering is measured from it, so a
        // later 0.25 tilt gives 0.25 − 0.5 = −0.25.
        Host.Tilt(new Vector3(0.5f, 0, 0));
        Race(TypeSwitch.raceType.Drag);
        Host.Tilt(new Vector3(0.25f, 0, 0));
        Host.Frame();
        VehicleParent car = Player;
        // The drag car must have manual shifting, a maxDrive of 40 and 4 gears, with nothing
        // written to Host.Log.
        Assert.Equal((false, 40f, 4, -0.25f), (car.autoShift, car.maxDrive, car.maxGears, GasScript.steerAxisStatic));
        Assert.Empty(Host.Log);
        // One shift-up press with gas held moves the car to second gear within three frames.
        Touch(On(Gas.shiftUp, TouchPhase.Began), On(Gas.gasPedal, TouchPhase.Stationary, 1));
        Host.Frame(3);
        Assert.Equal(2, car.gear);
        // Four more press-and-release pairs stop at gear 4, the maxGears value, and seven down
        // presses stop at −1, so the gear stays within −1..4.
        for (int press = 0; press < 4; press++)
        {
            Touch(On(Gas.shiftUp, TouchPhase.Began));
            Touch(On(Gas.shiftUp, TouchPhase.Ended));
        }
        Assert.Equal(4, car.gear);
        for (int press = 0; press < 7; press++)
        {
            Touch(On(Gas.shiftDown, TouchPhase.Began));
            Touch(On(Gas.shiftDown, TouchPhase.Ended));
        }
        Assert.Equal(-1, car.gear);
    }

    [Fact]
    public void Signal_hazard_stop_and_reverse_lights_follow_the_inputs()
    {
        Race(TypeSwitch.raceType.Drift, control: 1);
        Transform lights = Player.transform.FindChild("Light");
        // A light counts as on when its child object under "Light" is active.
        bool Lit(string light) => lights.FindChild(light).gameObject.activeSelf;
        Assert.True(Lit("RSignal") && Lit("LSignal"));
        // Tilting to −0.5 with gas held for 60 frames must light the left signal at some point and
        // never the right. The first frame is skipped for the right signal because both were lit
        // before it, and the stop light must stay off while accelerating.
        Host.Tilt(new Vector3(-0.5f, 0, 0));
        Host.SetTouches(On(Gas.gasPedal, TouchPhase.Stationary));
        bool left = false, right = false;
        for (int frame = 0; frame < 60; frame++)
        {
            Host.Frame();
            left |= Lit("LSignal");
            right |= frame > 0 && Lit("RSignal");
        }
        Assert.Equal((true, false, false), (left, right, Lit("RStop")));
        // The handbrake alone lights the stop light but not the reverse light; releasing it and
        // holding the brake pedal for a frame lights both.
        Touch(On(Gas.handBrakeLeft, TouchPhase.Began));
        Assert.Equal((true, false), (Lit("RStop"), Lit("RBackSignal")));
        Touch(On(Gas.handBrakeLeft, TouchPhase.Ended), On(Gas.frenPedal, TouchPhase.Stationary, 1));
        Host.Frame();
        Assert.Equal((true, true), (Lit("RStop"), Lit("RBackSignal")));
    }

    [Fact]
    public void Stored_suspension_settings_reach_the_cars_wheels_every_frame()
    {
        Race(TypeSwitch.raceType.Drift);
        // The settings are stored after the race has started, so the car must read them again on a
        // later frame, not only at start.
        StoreSuspension(0.9f);
        Host.Frame();
        WheelCollider wheel = Wheel(Player, "RR");
        CarWheelScript setting = wheel.GetComponent<CarWheelScript>();
        Assert.Equal(0.3f, wheel.suspensionDistance, 5);
        Assert.Equal((10f, 2), (setting.camberFactor, setting.suspensionType));
    }

    [Fact]
    public void At_night_a_directional_scene_light_goes_out_and_the_night_sky_is_set()
    {
        // The sun is kept across the load of level 2 so that the night setup has a directional
        // light to switch off.
        GameObject sun = Levels.Make("Sun");
        sun.AddComponent<Light>().type = LightType.Directional;
        UnityEngine.Object.DontDestroyOnLoad(sun);
        Application.LoadLevel(2);
        var sky = new Material();
        // Night is switched on after the level loads, and the next frame must apply it.
        Gas.night = true;
        Gas.nightSkyBox = sky;
        Host.Frame();
        Assert.False(sun.GetComponent<Light>().enabled);
        Assert.Same(sky, RenderSettings.skybox);
    }

    [Fact]
    public void The_steering_wheel_turns_with_a_held_touch_recentres_when_let_go_and_draws_itself_turned()
    {
        Race(TypeSwitch.raceType.Drift, control: 2);
        // Dragging from (250, 400) to (400, 250) and holding turns the wheel: _egim ends at −0.18,
        // and steerAxisStatic gets the opposite sign, 0.18.
        Touch(new Touch { position = new Vector2(250, 400), phase = TouchPhase.Began });
        Touch(new Touch { position = new Vector2(400, 250), phase = TouchPhase.Moved });
        Touch(new Touch { position = new Vector2(400, 250), phase = TouchPhase.Stationary });
        Host.Frame();
        Assert.Equal((-0.18f, 0.18f), (mobileDirection._egim, GasScript.steerAxisStatic));
        // atan2(m10, m00) gives the drawn matrix's rotation about z, expected to be 90 degrees.
        Matrix4x4 turn = Host.Drawn.Single(drawn => drawn.what == "Steering wheel").matrix;
        Assert.Equal(90, Math.Atan2(turn.m10, turn.m00) * 180 / Math.PI, 3);
        // After the finger lifts and no touch remains, 30 frames must bring _egim back to exactly
        // 0.
        Touch(new Touch { position = new Vector2(400, 250), phase = TouchPhase.Ended });
        Host.SetTouches();
        Host.Frame(30);
        Assert.Equal(0f, mobileDirection._egim);
    }

    [Fact]
    public void The_horn_plays_on_a_tap_unless_it_is_still_playing()
    {
        // The audio source sits on its own object, separate from the HornScript button.
        AudioSource source = Levels.Make("Horn", null, "Horn").AddComponent<AudioSource>();
        HornScript horn = Levels.Make("Horn button").AddComponent<HornScript>();
        horn.hornClip = new AudioClip { length = 1 };
        Host.Frame();
        horn.gameObject.SendMessage("OnMouseDown");
        Assert.True(source.isPlaying);
        // With the frame time at 0.5 s, the second tap falls halfway into the 1-length clip, and
        // the test expects the source to be stopped after the next frame.
        Host.FrameTime(0.5f);
        Host.Frame();
        horn.gameObject.SendMessage("OnMouseDown");
        Host.Frame();
        Assert.False(source.isPlaying);
    }

    [Fact]
    public void ApplySettings_writes_the_stored_suspension_to_the_Car_and_loosens_unsteered_wheels()
    {
        // The car is built directly and tagged "Car" with no race, and ApplySettings must find it.
        VehicleParent car = Levels.Car("Car", false, Vector3.zero);
        car.tag = "Car";
        Levels.Make("Settings").AddComponent<ApplySettings>();
        StoreSuspension(0.8f);
        Host.Frame();
        WheelCollider rear = Wheel(car, "RL");
        CarWheelScript setting = rear.GetComponent<CarWheelScript>();
        Assert.Equal((0.2f, 10f, 2), (rear.suspensionDistance, setting.camberFactor, setting.suspensionType));
        // The unsteered rear wheels drop to a side grip of 0.5, while the steered front keeps 1.
        Assert.Equal((0.5f, 1f), (rear.GetComponent<CarWheelColScript>().sideGrip, Wheel(car, "FL").GetComponent<CarWheelColScript>().sideGrip));
    }

    [Fact]
    public void A_wheel_capsule_follows_steer_and_camber_and_grips_only_while_braking()
    {
        VehicleParent car = Levels.Car("Car", false, Vector3.zero);
        Transform rear = car.transform.FindChild("suspensionRL"), front = car.transform.FindChild("suspensionFL");
        // A camber of 5 shows as the rear capsule's local z angle. A steer of 0.5 turns the front
        // capsule's local y by 0.5 × 30 = 15.
        rear.GetComponent<CarWheelColScript>().camber = 5;
        PhysicMaterial grip = rear.FindChild("Capsule").GetComponent<CapsuleCollider>().material;
        GasScript.steerAxisStatic = 0.5f;
        Host.Frame();
        Assert.Equal(15, front.FindChild("Capsule").localEulerAngles.y, 4);
        Assert.Equal(5, rear.FindChild("Capsule").localEulerAngles.z, 4);
        // The rear capsule's material has no dynamic friction and combines by minimum until the
        // handbrake is pressed; then it has 0.5 with average combining.
        Assert.Equal((0f, PhysicMaterialCombine.Minimum), (grip.dynamicFriction, grip.frictionCombine));
        GasScript.ebrakeButtonStatic = true;
        Host.Frame();
        Assert.Equal((0.5f, PhysicMaterialCombine.Average), (grip.dynamicFriction, grip.frictionCombine));
        GasScript.ebrakeButtonStatic = false;
        // A brake axis of 0.5 with autoShift off is expected to give the capsule a static friction
        // of 0.15.
        GasScript.brakeAxisStatic = 0.5f;
        car.autoShift = false;
        Host.Frame();
        Assert.Equal(0.15f, grip.staticFriction, 5);
    }

    [Fact]
    public void Water_drags_pushes_and_lifts_a_car_by_its_density()
    {
        WaterScript water = Levels.Make("Water").AddComponent<WaterScript>();
        water.flow = new Vector3(0, 0, 1);
        VehicleParent floating = Levels.Car("Floating", false, Vector3.zero), sinking = Levels.Car("Sinking", false, Vector3.zero);
        floating.density = 0;
        sinking.density = 2;
        sinking.rigidbody.velocity = new Vector3(5, 0, 0);
        water.gameObject.SendMessage("OnTriggerStay", Body(floating));
        water.gameObject.SendMessage("OnTriggerStay", Body(sinking));
        // Density 0 gives a lift of 0.4 × 9.81 × 0.02 ≈ 0.0785 in y. Density 2 gives no lift,
        // trims x from 5 to 4.99 and pushes z to 2 along the +z flow.
        Assert.Equal(0.4f * 9.81f * 0.02f, floating.rigidbody.velocity.y, 5);
        Assert.Equal((0f, 4.99f, 2f), (sinking.rigidbody.velocity.y, (float) Math.Round(sinking.rigidbody.velocity.x, 4), sinking.rigidbody.velocity.z));
    }

    [Fact]
    public void The_police_light_alternates_red_and_blue()
    {
        PoliceLight police = Levels.Make("Police light").AddComponent<PoliceLight>();
        police.red = Levels.Make("Red").AddComponent<Light>();
        police.blue = Levels.Make("Blue").AddComponent<Light>();
        string seen = "";
        // Each frame records R or B when exactly one light is active, and ? when both match. Red
        // must come first, and the lights must switch both ways.
        for (int frame = 0; frame < 100; frame++)
        {
            Host.Frame();
            seen += police.red.gameObject.activeSelf != police.blue.gameObject.activeSelf ? (police.red.gameObject.activeSelf ? "R" : "B") : "?";
        }
        Assert.StartsWith("R", seen);
        Assert.Contains("RB", seen);
        Assert.Contains("BR", seen);
    }
}
