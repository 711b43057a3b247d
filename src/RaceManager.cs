/*
 * Sets up and runs a driving session from saved preferences. Start reads the race, drag and
 * pursuit flags, decides whether AI cars take part, toggles spikes and countdown lights, and
 * spawns either one police car or one rival. Each frame, Update gathers all vehicles and AI cars,
 * sets the AI behaviour flags for the mode, and shows the wasted screen when an AI car is wasted.
 * In race mode it also runs the light countdown, which holds cars on Z until it ends, then fills
 * up to three places from the finish trigger.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class RaceManager : MonoBehaviour
{
	public AICarScript[] racerPrefabs;

	public AICarScript[] policePrefabs;

	public Transform spawnPoint;

	public GameObject buttons;

	public UIPanel[] winPanels;

	public bool isRacing;

	public bool isPursuit;

	public bool isAlone;

	public bool isLikeARacer;

	public bool isLikeADrunk;

	private bool smartCar;

	public Finish finish;

	public CheckPoint cp;

	public float laps;

	public VehicleParent[] racers;

	public AICarScript[] racersAI;

	/// <summary>
	/// Finishing order, filled by Update, which reads indexes 0 to 2, so its Inspector size must be
	/// at least three.
	/// </summary>
	public VehicleParent[] winners;

	public GameObject[] spikes;

	public GameObject wastedPrefabs;

	/// <summary>
	/// A rival is spawned only when this is 2 or more.
	/// </summary>
	public int racersLenght;

	private int racersLenghtDynamic;

	private string youDescription;

	/// <summary>
	/// Three countdown light objects, indexed 0 to 2 by Start and Update.
	/// </summary>
	public GameObject[] lightGUI;

	public Texture2D[] lightTexture;

	private float cooldown;

	/// <summary>
	/// Set by the first ShowScore call, so the reward is added to the saved score only once.
	/// </summary>
	private bool showScore;

	private string des;

	public RaceManager()
	{
		cooldown = 150;
	}

	public virtual void Start()
	{
		// FindGameObjectsWithTag returns only active objects, so the spikes are gathered before
		// any are switched off.
		spikes = GameObject.FindGameObjectsWithTag("Spikes");
		racersLenghtDynamic = racersLenght;
		// Drag races count as races, so either flag turns on the countdown lights and racer AI.
		// TryParse leaves a flag false when its key is missing, as on a first run.
		bool.TryParse(PlayerPrefs.GetString("isRace"), out isRacing);
		if (!isRacing)
		{
			bool.TryParse(PlayerPrefs.GetString("isDrag"), out isRacing);
		}
		bool.TryParse(PlayerPrefs.GetString("isPursuit"), out isPursuit);
		if (isRacing)
				isLikeADrunk = false;
		try
		{
			// Race mode always brings AI cars in. Otherwise the saved "smartCar" flag decides, and
			// a missing or unparsable value throws and falls back to false.
			if (isRacing)
					smartCar = isRacing;
			else
			{
				smartCar = bool.Parse(PlayerPrefs.GetString("smartCar"));
			}
		}
		catch (Exception)
		{
			if (isRacing)
					smartCar = isRacing;
			else
			{
				smartCar = false;
			}
		}
		
		foreach (GameObject spike in spikes) {
			spike.SetActive(isPursuit);
		}
		
		// Without AI cars the method returns below, before anything is spawned.
		isAlone = !smartCar;
		lightGUI[0].gameObject.SetActive(isRacing);
		lightGUI[1].gameObject.SetActive(isRacing);
		lightGUI[2].gameObject.SetActive(isRacing);
		if (isRacing)
		{
			lightGUI[0].guiTexture.texture = lightTexture[0];
			lightGUI[1].guiTexture.texture = lightTexture[0];
			lightGUI[2].guiTexture.texture = lightTexture[0];
		}
		if (isAlone)
				return;
		// Pursuit mode spawns the first police prefab offset by +2.5 on X and -30 on Z from the
		// spawn point. Otherwise one random rival goes +3 on X.
		if (isPursuit)
				UnityEngine.Object.Instantiate(policePrefabs[0].transform, new Vector3(spawnPoint.position.x + 2.5f, spawnPoint.position.y, spawnPoint.position.z - 30), Quaternion.identity);
		else if (racersLenght - 1 > 0)
		{
			int racerIndex = UnityEngine.Random.Range(0, racerPrefabs.Length);
			UnityEngine.Object.Instantiate(racerPrefabs[racerIndex].transform, new Vector3(spawnPoint.position.x + 3f, spawnPoint.position.y, spawnPoint.position.z), Quaternion.identity);
		}
	}

	public virtual void Update()
	{
		// The lists are rebuilt every frame, so cars spawned in Start are included.
		racers = (VehicleParent[]) UnityEngine.Object.FindObjectsOfType(typeof(VehicleParent));
		racersAI = (AICarScript[]) UnityEngine.Object.FindObjectsOfType(typeof(AICarScript));
		// Outside race mode with AI enabled, each AI car gets random, racer or police driving
		// according to the flags. A car that matches none of the cases keeps its current flags.
		if (!isRacing && smartCar)
		{
			foreach (AICarScript tempCar in racersAI) {
				if (isRacing && !isPursuit && isLikeARacer && !isLikeADrunk)
				{
					tempCar.isPolice = false;
					tempCar.isRacer = true;
					tempCar.isNeedSensor = true;
					tempCar.isRandom = false;
				}
				else if (!isRacing && !isPursuit && !isLikeARacer && isLikeADrunk)
				{
					tempCar.isRacer = false;
					tempCar.isPolice = false;
					tempCar.isNeedSensor = false;
					tempCar.isRandom = true;
				}
				else if (!isRacing && !isPursuit && isLikeARacer && !isLikeADrunk)
				{
					tempCar.isPolice = false;
					tempCar.isRacer = true;
					tempCar.isNeedSensor = true;
					tempCar.isRandom = false;
				}
				else if (isPursuit)
				{
					tempCar.isRacer = false;
					tempCar.isPolice = true;
					tempCar.isNeedSensor = false;
					tempCar.isRandom = false;
				}
			}
		}
		// In race mode every AI car is set to racer driving.
		if (isRacing)
		{
			foreach (AICarScript tempCar in racersAI) {
				tempCar.isRacer = true;
				tempCar.isNeedSensor = true;
				tempCar.isRandom = false;
				tempCar.isPolice = false;
				}
		}
		
		// The wasted screen is shown again on every frame while an AI car stays wasted.
		foreach (AICarScript racer in racersAI) {
			if (racer.wasted)
				this.ShowWasted();
		}
		if (!isRacing)
			return;
		
		// cooldown drops by one per frame from 150. From 149 down to 100, (int)(cooldown/50) picks
		// texture 2, and from 99 down to 60 it picks texture 1. At 60 the lights go back to
		// texture 0 and the racers are unfrozen, so lightTexture needs at least three entries.
		if (!(cooldown > 60))
		{
			lightGUI[0].guiTexture.texture = lightTexture[0];
			lightGUI[1].guiTexture.texture = lightTexture[0];
			lightGUI[2].guiTexture.texture = lightTexture[0];
			for (int i = 0; i < racers.Length; i++)
			{
				racers[i].transform.rigidbody.constraints = RigidbodyConstraints.None;
			}
		}
		else
		{
			cooldown -= 1;
			lightGUI[0].guiTexture.texture = lightTexture[(int) (cooldown / 50)];
			lightGUI[1].guiTexture.texture = lightTexture[(int) (cooldown / 50)];
			lightGUI[2].guiTexture.texture = lightTexture[(int) (cooldown / 50)];
			for (int i = 0; i < racers.Length; i++)
			{
				racers[i].transform.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
			}
		}
		// A finisher already placed is never placed again, and places fill in order 0, 1, 2.
		VehicleParent finisher = finish.triggedObj;
		bool cpTrigged = cp.trigged;
		if (finish.trigged)
		{
			if (!winners[0])
			{
				winners[0] = finisher;
			}
			if (winners[0] && !winners[1] && (winners[0] != finisher))
			{
				winners[1] = finisher;
			}
			if (winners[0] && winners[1] && !winners[2] && (winners[0] != finisher) && (winners[1] != finisher))
			{
				winners[2] = finisher;
			}
			// The score is shown only for a place held by a non-AI car, and only after the
			// checkpoint was passed. Empty places are skipped.
			for (int i = 0; i < winners.Length; i++)
			{
				if (winners[i] && !winners[i].ai)
				{
					if (cpTrigged)
					{
						ShowScore(i);
					}
				}
			}
		}
		
	}

	public virtual  void ShowWasted()
	{
		wastedPrefabs.SetActive(true);
		buttons.SetActive(false);
	}

	/// <summary>
	/// The place index also selects the win panel, so winPanels needs an entry for each place.
	/// </summary>
	public virtual  void ShowScore(int wichOne)
	{
		float maxScore = 25000;
		if (!showScore)
		{
			// Reward is 25000 divided by (place index + 1). Index 0 earns 25000 and index 2 earns
			// 8333.
			PlayerPrefs.SetFloat("MaxScore1", PlayerPrefs.GetFloat("MaxScore1") + maxScore / (wichOne + 1));
			PlayerPrefs.Save();
		}
		buttons.SetActive(false);
		winPanels[wichOne].gameObject.SetActive(true);
		laps = -1;
		showScore = true;
	}

	public virtual void Main()
	{
	}
}
