/*
 * Plays a whole session against the built levels: it starts a loopback page for the online check,
 * registers the levels and loads start-up, then clicks the Race button and saves settings in the
 * menu. It then loads the race and holds the gas pedal for a hundred frames while recording the
 * countdown lights. Last it drives the player's body collider through the checkpoint and the
 * finish, printing stored preferences, places, the shown win panel and the host's log.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using static Example.Levels;

namespace Example
{
    /// <summary>
    /// Plays the engine's part, and a player's: loads the start-up level, goes through the menu, then
    /// drives a race to the finish, printing what the game's scripts did.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The page must be up and its address set before level 0 is built, since StartUp reads
            // onlineAddress then.
            Levels.onlineAddress = ServePage();
            Levels.Register();
            Application.LoadLevel(0);
            Host.Frame();
            Console.WriteLine($"Start-up: online {PlayerPrefs.GetString("isOnline")}; ad SDK asked: {string.Join(", ", StartApp.StartAppWrapper.asked)}");
            Console.WriteLine($"Music: {Find<MusicChanger>().source.clip.name}; now on level {Application.loadedLevel}");

            Host.Frame();
            // SendMessage calls the button's OnClick, as a tap would.
            Find<TypeSwitch>(button => button.myRaceType == TypeSwitch.raceType.Race).gameObject.SendMessage("OnClick");
            SetSettings settings = Find<SetSettings>();
            settings.control.value = "Sensor";
            settings.smartCar.value = true;
            settings.DAMAGE.value = true;
            settings.volume.value = 0.6f;
            settings.SaveSetting();
            // First throws if no mode key holds "True".
            string mode = new[] { "isDrag", "isPursuit", "isRace", "isDrift" }.First(key => PlayerPrefs.GetString(key) == "True");
            Console.WriteLine($"Menu: mode {mode}; control {PlayerPrefs.GetInt("_control")} ({PlayerPrefs.GetString("control")}), smart cars {PlayerPrefs.GetString("smartCar")}, damage {PlayerPrefs.GetString("DAMAGE")}, volume {PlayerPrefs.GetFloat("Volume")}");

            Application.LoadLevel(2);
            Host.Tilt(new Vector3(0.4f, 0, 0));
            Host.Frame();
            RaceManager race = Find<RaceManager>();
            // The touch stays held through every following frame.
            Host.SetTouches(Levels.TouchOn(Find<GasScript>().gasPedal, TouchPhase.Stationary));
            string countdown = "";
            for (int frame = 1; frame <= 100; frame++)
            {
                Host.Frame();
                // Each frame's label is the first light's texture name plus whether the first
                // racer's rigidbody is still held.
                string light = race.lightGUI[0].guiTexture.texture.name + (race.racers[0].rigidbody.constraints == RigidbodyConstraints.None ? " (released)" : " (held)");
                // A label is added only when it changes, tagged with its frame: "Red (held)" then
                // "Green (released)" at frame 31 would read "Red (held) -> frame 31: Green
                // (released)".
                if (!countdown.EndsWith(light)) countdown += (countdown == "" ? "" : $" -> frame {frame}: ") + light;
            }
            Console.WriteLine($"Countdown: {countdown}; cars: {string.Join(", ", race.racers.Select(car => car.name))}");

            VehicleParent player = race.racers.First(car => !car.ai);
            WheelCollider front = player.transform.FindChild("suspensionFL").GetComponent<WheelCollider>();
            Console.WriteLine($"Player: accel {player.accelInput}, steer {player.steerInput}, gear {player.gear}; front wheel steer angle {front.steerAngle}, motor torque {front.motorTorque}");

            Collider body = player.transform.FindChild("Body").GetComponent<Collider>();
            // The checkpoint must be entered before the finish for the player's finish to be
            // scored; a frame follows each so the race manager sees it.
            race.cp.gameObject.SendMessage("OnTriggerEnter", body);
            Host.Frame();
            race.finish.gameObject.SendMessage("OnTriggerEnter", body);
            Host.Frame();
            // FindIndex gives -1 when no panel is active, which prints as 0.
            int shown = Array.FindIndex(race.winPanels, panel => panel.gameObject.activeSelf);
            Console.WriteLine($"Places: {string.Join(", ", race.winners.Select(car => car ? car.name : "-"))}; win panel {shown + 1} shown; stored score {PlayerPrefs.GetFloat("MaxScore1")}");
            foreach (string line in Host.Log.Distinct()) Console.WriteLine("Logged: " + line);
        }

        /// <summary>Answers every request on a loopback port with a small page; gives its address.</summary>
        public static string ServePage()
        {
            // Port 0 lets the system pick a free port, read back after Start.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    using TcpClient client = await listener.AcceptTcpClientAsync();
                    // One read of up to 4096 bytes; the request is not parsed.
                    await client.Client.ReceiveAsync(new byte[4096]);
                    // The fixed reply carries the two bytes "ok"; disposing the client then closes
                    // the connection.
                    await client.GetStream().WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok"));
                }
            });
            return $"http://127.0.0.1:{((IPEndPoint) listener.LocalEndpoint).Port}/";
        }
    }
}
