/*
 * Drives the scenario's FBI escalation. A coroutine started in Start polls Logic.fbiLevel every
 * 0.1 s and, whenever the level changes, posts notifications and spawns that level's units.
 * FBISendAgent is the one spawner: town agents go into the static townAgents list, helicopters
 * appear above a random VehiclePath, and trucks start at a random path and are sent to its
 * checkpoint or end node. SendAgents repeats a spawn every 15 s while isSending is true, and
 * Climax starts two such loops plus a burst of helicopters and trucks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The chosen value picks the spawn branch and is also passed to FBITruck.Init.
/// </summary>
public enum FBIToSpawn { TownAgent, Agent, Checkpoint, Truck, Heli }

public class ScenarioScript : MonoBehaviour {
	
	private bool isSending;
	
	private Transform hq;
	private Transform van;
	
	public FBITruck fbiPrefab;
	public VehiclePath[] fbiSpawnPos;
	public FBI fbiAgentPrefab;
	
	public Transform[] fbiTownSpawnPos;
	public Renderer[] fbiTownTrucksSpawn;
	public FBITown fbiTownPrefab;
	/// <summary>
	/// Static list of spawned town agents, replaced with a new empty list in each Start.
	/// </summary>
	public static List<FBITown> townAgents;
	
	public FBIHelicopter heliPrefab;
	
	public float targCash = 10000;
	public int targFollowers = 25;
	
	/// <summary>
	/// Last level handled; starting at 0 means level 0 never triggers a case.
	/// </summary>
	private int fbiWave; 
	
	void Start() {
		hq = GameObject.Find("HQ").transform;
		van = GameObject.FindWithTag("Recruiter").transform;
		StartCoroutine( ScenarioFBIWave() );
		townAgents = new List<FBITown>();
	}
	
	
	// text at start of scenario
	IEnumerator BeginScenario() {
		NotificationManager.NewNotify(NotifyIcon.Advisor, "At last, a promised land for the "+Logic.playerName+"! Thank you, Father.");
		yield return new WaitForSeconds(9);
		NotificationManager.NewNotify(NotifyIcon.Advisor, "Our new compound in Colorado awaits your touch. Let us begin the Ascension!");
		yield return new WaitForSeconds(9);
		NotificationManager.NewNotify(NotifyIcon.Advisor, "While I'd never dare tell you how to proceed, may I suggest recruiting fresh acolytes?",69);
		yield return new WaitForSeconds(9);
		NotificationManager.NewNotify(
			NotifyIcon.Advisor, 
			"Send the Van to nearby farms, then drop off unbelievers at the Barn to add them to our family.", 
			60, van); // 1 mins minutes
		yield return new WaitForSeconds(9);
		
	}
	
	// sending fbi agents
	
	IEnumerator ScenarioFBIWave() {
		
		// Runs for the object's lifetime, polling every 0.1 s of scaled time.
		while (true) {
			// Reacts only to a changed level. A jump from 2 to 4 between polls skips case 3, and a
			// drop from 4 to 3 runs case 3 again. Waits inside a case also delay the next poll.
			if (fbiWave != Logic.fbiLevel) {
				fbiWave = Logic.fbiLevel;
				
				switch (fbiWave) {
					case 1:
						FBINotify("[FBI Lvl 1] Plain-clothes FBI were overheard asking about '"+Logic.playerName+"' in town.");
						yield return new WaitForSeconds(6);
						HQNotify("Father, we can now build a GARAGE OF WONDER, to upgrade our van's engine and weaken FBI checkpoints.");
						break;
					case 2:
						FBINotify("[FBI Lvl 2] ALERT! FBI agents are now patroling the town. Let's recruit from farms instead, for now.");
						// Eleven town agents, each at a random town spawn point.
						FBISendAgent( FBIToSpawn.TownAgent );
						FBISendAgent( FBIToSpawn.TownAgent );
						FBISendAgent( FBIToSpawn.TownAgent );
						FBISendAgent( FBIToSpawn.TownAgent );
						FBISendAgent( FBIToSpawn.TownAgent );
						FBISendAgent( FBIToSpawn.TownAgent );
						FBISendAgent( FBIToSpawn.TownAgent );
						FBISendAgent( FBIToSpawn.TownAgent );
						FBISendAgent( FBIToSpawn.TownAgent );
						FBISendAgent( FBIToSpawn.TownAgent );
						FBISendAgent( FBIToSpawn.TownAgent );
						// Makes the town truck renderers visible from level 2 on.
						foreach (Renderer r in fbiTownTrucksSpawn)
							r.enabled = true;
						yield return new WaitForSeconds(6);
						HQNotify("Father, we can now build a LARGE DORM, to accomodate our growing Family more efficiently!");
						break;
					case 3:
						FBINotify("[FBI Lvl 3] Our exercise of religious freedom now alarms witnesses. Stay cautious.");
						Citizen.isAlarmed = true;
						yield return new WaitForSeconds(6);
						HQNotify("Father, we can now build a ROBERT SENTRY, to return disloyal followers and eliminate FBI agents!");
						break;
					case 4:
						FBISendAgent( FBIToSpawn.Agent );
						FBINotify("[FBI Lvl 4] ALERT! The FBI is sending an agent to investigate the Barn. Build PR Agencies to bribe him away!");
						yield return new WaitForSeconds(6);
						HQNotify("Father, we can now build a PR AGENCY, to bribe any FBI units headed for our Barn!");
						break;
					case 5:
						FBINotify("[FBI Lvl 5] ALERT! The FBI has setup chokepoints on surrounding roads.");
						// Four checkpoint trucks; each takes a path not yet checkpointed, so at
						// least four such paths must remain.
						FBISendAgent( FBIToSpawn.Checkpoint );
						FBISendAgent( FBIToSpawn.Checkpoint );
						FBISendAgent( FBIToSpawn.Checkpoint );
						FBISendAgent( FBIToSpawn.Checkpoint );
						yield return new WaitForSeconds(9);
						FBINotify("[FBI Lvl 5] ALERT! Two more agents are headed to our Barn! Build PR Agencies to bribe them away!");
						FBISendAgent( FBIToSpawn.Agent );
						yield return new WaitForSeconds(1);
						FBISendAgent( FBIToSpawn.Agent );
						break;
					case 6:
						FBINotify("[FBI Lvl 6] ALERT! The FBI is now sending agents to our Barn regularly. Build PR Agencies to bribe them away.");
						// Starts an endless agent loop that repeats every 15 s.
						StartCoroutine( SendAgents(FBIToSpawn.Agent) );
						break;
					case 7:
						FBINotify("[FBI Lvl 7] ALERT! An FBI armored truck is on its way to investigate our Barn. Bribe it away!");
						FBISendAgent( FBIToSpawn.Truck );
						break;
					case 8:
						FBINotify("[FBI Lvl 8] ALERT! More armoured trucks are on the way to investigate our Barn. Bribe them away!");
						FBISendAgent( FBIToSpawn.Truck );
						yield return new WaitForSeconds(10);
						FBISendAgent( FBIToSpawn.Truck );
						break;
					case 9:
						FBINotify("[FBI Lvl 9] ALERT! The FBI is testing new Black Vulture helicopters to fly straight to our Barn. Bribe it away!");
						FBISendAgent( FBIToSpawn.Heli );
						FBISendAgent( FBIToSpawn.Truck );
						yield return new WaitForSeconds(20);
						FBISendAgent( FBIToSpawn.Heli );
						// A second repeating loop, this time of trucks; it shares isSending with
						// any loop already running.
						StartCoroutine( SendAgents(FBIToSpawn.Truck) );
						break;
					case 10:
						FBINotify("[FBI Lvl 10] ALERT! President Palin has authorized the We Love Children Acts, spending billions to get to our Barn.");
						FBISendAgent( FBIToSpawn.Heli );
						FBISendAgent( FBIToSpawn.Truck );
						FBISendAgent( FBIToSpawn.Truck );
						yield return new WaitForSeconds(10);
						FBISendAgent( FBIToSpawn.Heli);
						FBISendAgent( FBIToSpawn.Truck );
						FBISendAgent( FBIToSpawn.Truck );
						yield return new WaitForSeconds(10);
						break;
					case 11:
						FBINotify("[FBI Lvl 11] ALERT! President Palin has declared martial law in Colorado. The FBI are coming! Save us, Father!");
						FBISendAgent( FBIToSpawn.Heli);
						FBISendAgent( FBIToSpawn.Heli);
						yield return new WaitForSeconds(20);
						// Helicopters now repeat every 15 s on top of the earlier loops.
						StartCoroutine(SendAgents(FBIToSpawn.Heli));
						break;
				}
				
			}
			yield return new WaitForSeconds(0.1f);
		}
		
	}
	
	void FBISendAgent(FBIToSpawn agentType) {
		if (agentType == FBIToSpawn.TownAgent) {
			// Random.Range with ints excludes the max, so with 3 points the index is 0, 1 or 2; an
			// empty array would throw.
			Vector3 spawnPos = fbiTownSpawnPos[Random.Range(0, fbiTownSpawnPos.Length)].position;
			townAgents.Add( Instantiate(fbiTownPrefab, spawnPos, Quaternion.identity) as FBITown );
			
		} else { // otherwise, use old-style
			
			VehiclePath chosenTarg = fbiSpawnPos[Random.Range(0, fbiSpawnPos.Length)];
			
			// The random search below ends only once it draws a path whose isCheckPointed is
			// false.
			if (agentType == FBIToSpawn.Checkpoint) { // spawn a checkpointing truck
				// Loops until it finds a path without a checkpoint; reading CheckPoint below marks it,
				// so the next checkpoint truck picks a different path.
				while (chosenTarg.isCheckPointed)
					chosenTarg = fbiSpawnPos[Random.Range(0, fbiSpawnPos.Length)];
				FBITruck fbi = Instantiate(fbiPrefab, chosenTarg.transform.position, Quaternion.identity) as FBITruck; // spawn a truck
				fbi.Init(chosenTarg.CheckPoint, agentType); // send to checkpoint node first
			} 
			else if (agentType == FBIToSpawn.Heli) { // spawn a new heli
				// Helicopters spawn 15 units above the path start and get no Init call.
				Instantiate(heliPrefab, chosenTarg.transform.position + Vector3.up*15, Quaternion.identity);
			}
			else { // spawn a non-checkpointing truck
				FBITruck fbi = Instantiate(fbiPrefab, chosenTarg.transform.position, Quaternion.identity) as FBITruck; // spawn a truck
				// EndPos leaves isCheckPointed untouched, unlike CheckPoint.
				fbi.Init(chosenTarg.EndPos, agentType); // send to end node
			}
		}
	}
	
	/// <summary>
	/// Starts helicopter and truck loops at 15 s each, and also sends six helicopters and three
	/// trucks at once.
	/// </summary>
	public void Climax() {
		StartCoroutine(SendAgents(FBIToSpawn.Heli));
		StartCoroutine(SendAgents(FBIToSpawn.Truck));
		FBISendAgent(FBIToSpawn.Heli);
		FBISendAgent(FBIToSpawn.Heli);
		FBISendAgent(FBIToSpawn.Heli);
		FBISendAgent(FBIToSpawn.Heli);
		FBISendAgent(FBIToSpawn.Heli);
		FBISendAgent(FBIToSpawn.Heli);
		FBISendAgent(FBIToSpawn.Truck);
		FBISendAgent(FBIToSpawn.Truck);
		FBISendAgent(FBIToSpawn.Truck);
		
	}
	
	// notification helpers...
	void FBINotify(string msg) {
		// Level notices use the FBI level-up icon and no target transform.
		NotificationManager.NewNotify(NotifyIcon.FBILvlUp, msg, 25, null, true );
	}
	
	void HQNotify(string msg) {
		// Advisor notices are tied to the HQ transform found in Start.
		NotificationManager.NewNotify(NotifyIcon.Advisor, msg, 45, hq );
	}
	
	/// <summary>
	/// Spawns immediately and then every 15 s; every running loop reads the same isSending flag.
	/// </summary>
	IEnumerator SendAgents(FBIToSpawn type) {
		isSending = true;
		while (isSending) {
			FBISendAgent(type);
			yield return new WaitForSeconds(15);
		}
	}
}
