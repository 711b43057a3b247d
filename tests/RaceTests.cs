/*
 * Covers a race from countdown to payout, along with the AI driving, pursuit, waypoint path and
 * brake-zone scripts. Races come from the World base's Race helper; single scripts instead get a
 * bare car, a tagged "Waypoint" object and walls built with Levels. Checkpoints, the finish and
 * brake zones are driven by sending OnTriggerEnter, OnTriggerStay or OnTriggerExit with a car's
 * body. Frame counts follow the countdown: 89 frames still hold the cars and the 90th releases
 * them, so tests that need a running race step 90 frames first.
 */
using System.Linq;
using Example;
using static Example.Levels;
using UnityEngine;
using Xunit;

public class RaceTests : World
{
    [Fact]
    public void A_race_counts_down_holds_the_cars_spawns_a_racer_and_pays_the_players_place_once()
    {
        RaceManager race = Race(TypeSwitch.raceType.Race);
        GUITexture light = race.lightGUI[2].guiTexture;
        AICarScript rival = race.racersAI.Single();
        // A race holds the player and one AI racer, and the third countdown light starts red.
        Assert.Equal((2, true, true, "Red"), (race.racers.Length, rival.isRacer, rival.isNeedSensor, light.texture.name));
        // By frame 50 the light is yellow. At frame 89 the cars are still frozen in z, and frame
        // 90 turns the light green and frees them.
        Host.Frame(50);
        Assert.Equal("Yellow", light.texture.name);
        Host.Frame(39);
        Assert.All(race.racers, car => Assert.Equal(RigidbodyConstraints.FreezePositionZ, car.rigidbody.constraints));
        Host.Frame();
        Assert.Equal("Green", light.texture.name);
        Assert.All(race.racers, car => Assert.Equal(RigidbodyConstraints.None, car.rigidbody.constraints));
        // The player crosses the checkpoint before the finish. First place pays 25000 into
        // MaxScore1, shows the first win panel and hides the buttons.
        race.cp.gameObject.SendMessage("OnTriggerEnter", Body(Player));
        race.finish.gameObject.SendMessage("OnTriggerEnter", Body(Player));
        Host.Frame(5);
        Assert.Same(Player, race.winners[0]);
        Assert.Equal((true, false, 25000f), (race.winPanels[0].gameObject.activeSelf, race.buttons.activeSelf, PlayerPrefs.GetFloat("MaxScore1")));
        Assert.Empty(Host.Log);
    }

    [Fact]
    public void Places_fill_once_per_car_and_pay_25000_12500_8333()
    {
        // For place 0..2, that many fresh AI cars finish first, and then the player crosses twice
        // to show that a car is placed only once. The payout is 25000 divided by the finishing
        // position, truncated: 25000, 12500, then 8333.
        for (int place = 0; place < 3; place++)
        {
            // Reset so each round reads only its own payout.
            PlayerPrefs.SetFloat("MaxScore1", 0);
            RaceManager race = Race(TypeSwitch.raceType.Race);
            Host.Frame(90);
            race.cp.gameObject.SendMessage("OnTriggerEnter", Body(Player));
            for (int ahead = 0; ahead < place; ahead++)
            {
                race.finish.gameObject.SendMessage("OnTriggerEnter", Body(Levels.Car("AI " + ahead, true, Vector3.zero)));
                Host.Frame();
            }
            for (int crossing = 0; crossing < 2; crossing++)
            {
                race.finish.gameObject.SendMessage("OnTriggerEnter", Body(Player));
                Host.Frame(3);
            }
            // The count takes only filled slots, as an unset Unity reference converts to false.
            Assert.Equal(place + 1, race.winners.Count(car => car));
            Assert.Same(Player, race.winners[place]);
            Assert.Equal(25000 / (place + 1), (int) PlayerPrefs.GetFloat("MaxScore1"));
        }
    }

    [Fact]
    public void A_finish_without_the_players_checkpoint_pays_nothing()
    {
        RaceManager race = Race(TypeSwitch.raceType.Race);
        Host.Frame(90);
        // Only the AI crosses the checkpoint. The player still takes first place but earns 0, gets
        // no win panel and keeps the buttons.
        race.cp.gameObject.SendMessage("OnTriggerEnter", Body(race.racers.Single(car => car.ai)));
        race.finish.gameObject.SendMessage("OnTriggerEnter", Body(Player));
        Host.Frame();
        Assert.Same(Player, race.winners[0]);
        Assert.Equal((0f, false, true), (PlayerPrefs.GetFloat("MaxScore1"), race.winPanels[0].gameObject.activeSelf, race.buttons.activeSelf));
    }

    [Fact]
    public void A_pursuit_raises_the_spikes_and_sends_one_police_car_with_no_countdown()
    {
        // The spikes object is kept across the level load, and the pursuit must activate it.
        GameObject spike = Levels.Make("Spike", null, "Spikes");
        Object.DontDestroyOnLoad(spike);
        PlayerPrefs.SetString("smartCar", "True");
        RaceManager race = Race(TypeSwitch.raceType.Pursuit);
        Host.Frame();
        AICarScript police = race.racersAI.Single();
        Assert.Equal((true, true, false), (spike.activeSelf, police.isPolice, police.isRacer));
        // The single police car starts at (2.5, 0, −30), and nothing is frozen because there is no
        // countdown.
        Assert.Equal(new Vector3(2.5f, 0, -30), police.transform.position);
        Assert.All(race.racers, car => Assert.Equal(RigidbodyConstraints.None, car.rigidbody.constraints));
    }

    [Fact]
    public void A_wasted_car_shows_wasted_and_hides_the_controls()
    {
        RaceManager race = Race(TypeSwitch.raceType.Race);
        // A wasted racer makes the next frame show the wasted overlay and hide the buttons.
        race.racersAI.Single().wasted = true;
        Host.Frame();
        Assert.Equal((true, false), (race.wastedPrefabs.activeSelf, race.buttons.activeSelf));
    }

    [Fact]
    public void A_race_on_a_first_run_has_button_controls_no_rival_and_no_countdown()
    {
        // Without the Race helper, the stored first-run defaults apply.
        Application.LoadLevel(2);
        Host.Frame(2);
        RaceManager race = Find<RaceManager>();
        Assert.Equal((true, 1, RigidbodyConstraints.None), (Gas.buttonsControl, race.racers.Length, Player.rigidbody.constraints));
        Assert.Empty(Host.Log);
    }

    [Fact]
    public void An_AI_racer_heads_for_its_waypoints_in_order()
    {
        RaceManager race = Race(TypeSwitch.raceType.Race);
        AICarScript rival = race.racersAI.Single();
        Host.Frame(2);
        Assert.Equal(1, rival.currentPathObj);
        // After two frames the racer targets waypoint 1; placing it at (−3, 0, 45) makes it
        // advance to 2 with a positive steer.
        rival.transform.position = new Vector3(-3, 0, 45);
        Host.Frame(10);
        Assert.Equal(2, rival.currentPathObj);
        Assert.True(rival.steerInput > 0);
    }

    [Fact]
    public void Police_chase_the_players_car_and_back_off_an_obstacle()
    {
        // The police script is given a "Waypoint" object to find. With the player ahead at (10, 0,
        // 20), the police car steers positive at full throttle.
        Levels.Make("Path", null, "Waypoint");
        VehicleParent player = Levels.Car("Player", false, new Vector3(10, 0, 20));
        VehicleParent car = Levels.Car("Police", true, Vector3.zero);
        AICarScript police = car.gameObject.AddComponent<AICarScript>();
        police.isPolice = true;
        Host.Frame(5);
        Assert.True(car.steerInput > 0);
        Assert.Equal(1f, police.accelInput);
        // With the player close ahead at (0, 0, 4), the police car still drives forward. A wall at
        // z 3 then makes it reverse, in gear −1 with negative front motor torque.
        player.transform.position = new Vector3(0, 0, 4);
        Host.Frame(2);
        Assert.Equal((1f, 1f), (police.gearInput, police.accelInput));
        player.transform.position = new Vector3(10, 0, 20);
        GameObject wall = Levels.Make("Wall");
        wall.transform.position = new Vector3(0, 0, 3);
        wall.AddComponent<Collider>().size = new Vector3(4, 2, 1);
        Host.Frame(2);
        Assert.Equal((-1f, -1f, -1), (police.gearInput, police.accelInput, car.gear));
        Assert.True(Wheel(car, "FL").motorTorque < 0);
    }

    [Fact]
    public void A_racer_blocked_for_over_3_s_is_put_back_on_its_waypoint()
    {
        // The waypoint is at z 50, and a wall at z 2.5 blocks the racer. At 0.5 s a frame, 5
        // frames (2.5 s) leave it at the origin, and 4 more (4.5 s) put it on the waypoint with
        // nothing logged.
        GameObject path = Levels.Make("Path", null, "Waypoint");
        path.transform.position = new Vector3(0, 0, 50);
        VehicleParent car = Levels.Car("Racer", true, Vector3.zero);
        AICarScript racer = car.gameObject.AddComponent<AICarScript>();
        racer.isRacer = true;
        racer.isNeedSensor = true;
        GameObject wall = Levels.Make("Wall");
        wall.transform.position = new Vector3(0, 0, 2.5f);
        wall.AddComponent<Collider>();
        Host.FrameTime(0.5f);
        Host.Frame(5);
        Assert.Equal(Vector3.zero, car.transform.position);
        Host.Frame(4);
        Assert.Equal(path.transform.position, car.transform.position);
        Host.Frame();
        Assert.Empty(Host.Log);
    }

    [Fact]
    public void Drift_modes_rival_drives_at_random_on_its_path_and_picks_its_throttle_early_after_a_head_on_contact_not_a_side_one()
    {
        PlayerPrefs.SetString("smartCar", "True");
        AICarScript driver = Race(TypeSwitch.raceType.Drift).racersAI.Single();
        VehicleParent car = driver.GetComponent<VehicleParent>();
        // A slow crawl along z, forward odds of 1 and no interval margin make the random driver
        // pick forward. The drift rival is random, not a racer, and follows a 5-point path.
        car.rigidbody.velocity = new Vector3(0, 0, 0.3f);
        driver.throttleForwardRandom = 1;
        driver.throttleIntervalMargin = 0;
        Host.Frame(2);
        Assert.Equal((true, false, 5, 1f), (driver.isRandom, driver.isRacer, driver.path.length, driver.gearInput));
        Assert.True(driver.accelInput > 0);
        // With the forward odds now 0, a side contact (normal along x) keeps the forward gear,
        // while a head-on contact (normal along z) makes the driver pick reverse on the next
        // frame.
        driver.throttleForwardRandom = 0;
        car.gameObject.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { normal = Vector3.right } } });
        Host.Frame();
        Assert.Equal(1f, driver.gearInput);
        car.gameObject.SendMessage("OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { normal = Vector3.forward } } });
        Host.Frame();
        Assert.Equal(-1f, driver.gearInput);
    }

    [Fact]
    public void The_waypoint_path_faces_each_waypoint_to_the_next_and_draws_every_leg()
    {
        GameObject path = Levels.Make("Path");
        path.AddComponent<AIPath>().drawGizmos = true;
        // The waypoints sit at (10,0,10), (20,0,40) and (30,0,90). The first must face the second
        // with a dot product of 1, and drawing gizmos must give three lines, one of them from the
        // second to the last.
        for (int i = 1; i <= 3; i++)
            Levels.Make("Waypoint " + i, path.transform).transform.position = new Vector3(10 * i, 0, 10 * i * i);
        Host.Frame();
        Transform first = path.transform.GetChild(0), second = path.transform.GetChild(1), last = path.transform.GetChild(2);
        Assert.Equal(1, Vector3.Dot(first.forward, (second.position - first.position).normalized), 4);
        Host.DrawGizmos();
        Assert.Equal(3, Host.Gizmos.Count(drawn => drawn.what == "line"));
        Assert.Contains(Host.Gizmos, drawn => drawn.what == "line" && drawn.from.Equals(second.position) && drawn.to.Equals(last.position));
    }

    [Fact]
    public void A_brake_zone_brakes_a_fast_AI_car_releases_a_slow_one_and_releases_on_exit()
    {
        Levels.Make("Path", null, "Waypoint");
        VehicleParent car = Levels.Car("AI", true, Vector3.zero);
        AICarScript driver = car.gameObject.AddComponent<AICarScript>();
        AIBrake zone = Levels.Make("Brake zone").AddComponent<AIBrake>();
        // A speed of 10 is treated as fast and 5 as slow against a minCarSpeed of 20. Braking
        // shows as isBreaking 1 and 100 of brake torque, and OnTriggerExit must release the brake
        // even straight after a braking stay.
        zone.minCarSpeed = 20;
        car.rigidbody.velocity = new Vector3(0, 0, 10);
        Host.Frame();
        zone.gameObject.SendMessage("OnTriggerStay", Body(car));
        Host.Frame(2);
        Assert.Equal((1f, 100f), (driver.isBreaking, Wheel(car, "FL").brakeTorque));
        car.rigidbody.velocity = new Vector3(0, 0, 5);
        Host.Frame();
        zone.gameObject.SendMessage("OnTriggerStay", Body(car));
        Assert.Equal(0f, driver.isBreaking);
        car.rigidbody.velocity = new Vector3(0, 0, 10);
        Host.Frame();
        zone.gameObject.SendMessage("OnTriggerStay", Body(car));
        zone.gameObject.SendMessage("OnTriggerExit", Body(car));
        Assert.Equal(0f, driver.isBreaking);
    }

    [Fact]
    public void SaveScore_finds_the_HUD_it_sits_on()
    {
        Race(TypeSwitch.raceType.Drift);
        HUDScript hud = Find<HUDScript>();
        // SaveScore, added to the HUD's own object, must take that HUD as its _target after one
        // frame.
        SaveScore save = hud.gameObject.AddComponent<SaveScore>();
        Host.Frame();
        Assert.Same(hud, save._target);
    }
}
