/*
 * Spawns and respawns units and the player at points grouped by command. Start spawns either the
 * player or a new unit at this point, then registers the point under that unit's command. When a
 * mobile unit dies, RespawnMe picks a free point of its command. The point is marked unavailable
 * and the unit's AI or Player component disabled; a deferred call then re-enables it and frees the
 * point. For the player, each death also spends a life and leads to game over when none are left.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitSpawnPoint : MonoBehaviour
{
	public GameObject unitPrefab;
	public Transform startPoint;
	public GameObject[] insideObjects;
	[HideInInspector] public bool isAvailable = true;
	/// <summary>
	/// Holds one group per command, each listing its spawn points; ReInitSpawnPoints clears it.
	/// </summary>
	public static List<CommandSpawnPoints> commands = new List<CommandSpawnPoints>(5);

	public bool isPlayerFirstSpawn;	
	public GameObject playerPrefab;
	private void SetInsideObjectsActive(bool active)
	{
		for (int i = 0; i < insideObjects.Length; i++)
		{
			insideObjects[i].SetActive(active);
		}
	}

    private void Start()
	{
		// insideObjects are shown only while the player is spawning here.
		SetInsideObjectsActive(false);
		
		if (isPlayerFirstSpawn)
		{
			InitPlayer();
		}
		else
		{
			SpawnUnit();
		}

		// unitComponent is a static field set just before by SpawnUnit or InitPlayer, so
		// registration must follow the spawn.
		for (int i = 0; i < commands.Count; i++)
		{
			if (unitComponent.command == commands[i].command)
			{
                commands[i].Add(this);
				// Returning here stops a second group being created for the same command.
				return;
			}
		}
		commands.Add(new CommandSpawnPoints(unitComponent.command, this));
	}
	
	public static void ReInitSpawnPoints()
	{
		commands.Clear();
	}

	private static GameObject unit;
	/// <summary>
	/// Shared across all spawn points; holds the unit being spawned or respawned, which the
	/// deferred RespawnPlayer call reads later.
	/// </summary>
	private static Unit unitComponent;
	private AIFighter ai;

	private void SpawnUnit()
	{
		isAvailable = false;
		unit = (GameObject)Instantiate(unitPrefab, startPoint.position, startPoint.rotation);
		unitComponent = unit.GetComponent<Unit>();
		unitComponent.InitInSpawnPoint(startPoint);

		ai = unitComponent.GetComponent<AIFighter>();
		ai.enabled = false;
		// The point stays unavailable, and the unit's AI off, for half a second.
		EventManager.DeferredCall(EndSpawn, 0.5f);
	}
	
	private Player player;
	private void InitPlayer()
	{
		unitComponent = playerPrefab.GetComponent<Unit>();
		RespawnPlayer();
	}

	private static UnitSpawnPoint spawnPoint;
	public static void RespawnMe(Unit _unit)
    {
        spawnPoint = GetAvailableSpawnPoint(_unit.command);
        // If no point of the command is free, or none exists, nothing happens and the unit is not
        // respawned.
        if (spawnPoint != null)
        {
            if (_unit._transform != Player._transform)
            {
				spawnPoint.RespawnUnit(_unit);
            }
            else
            {
                unitComponent = _unit;
                // The life is spent before the check, so a death with 1 life left leads to
                // GameOver.
                unitComponent.livesCount--;
                Player.SetPlayerActive(false);
                if (unitComponent.livesCount > 0)
                {
                    EventManager.DeferredCall(spawnPoint.RespawnPlayer, 1f);
                }
                else
                {
                    EventManager.DeferredCall(spawnPoint.GameOver, 1f);
                }
            }
        }
    }

    /// <summary>
    /// Respawns the player once more, refills their lives and opens the new-record dialog.
    /// </summary>
    private void GameOver()
    {
        RespawnPlayer();
		Player._unit.livesCount = Player._unit.maxLivesCount;
		GameManager.GoToNewRecordDialog();
    }
	
	/// <summary>
	/// Returns null when no point of the command has registered.
	/// </summary>
	private static UnitSpawnPoint GetAvailableSpawnPoint(Command command)
	{
		for (int i = 0; i < commands.Count; i++)
		{
			if (commands[i].command == command)
			{
				return commands[i].GetAvailableSpawnPoint();
			}
		}
		return null;
	}

	private void RespawnUnit(Unit _unit)
	{
		isAvailable = false;
		_unit.InitInSpawnPoint(startPoint);

		ai = _unit.GetComponent<AIFighter>();
		ai.enabled = false;
		EventManager.DeferredCall(EndSpawn, 1);
	}
	/// <summary>
	/// ai still refers to this point's unit, because the point stays unavailable until now and so
	/// no other respawn can pick it.
	/// </summary>
	private void EndSpawn()
	{
		ai.enabled = true;
		isAvailable = true;
	}

	/// <summary>
	/// Disables player control and hides the GUI for one second while the player is placed and the
	/// camera reset. It also shows the start dialog if a game was in progress. EndSpawnPlayer
	/// undoes these steps.
	/// </summary>
	private void RespawnPlayer()
	{
		Player.SetPlayerActive(true);
		isAvailable = false;
		SetInsideObjectsActive(true);
		unitComponent.InitInSpawnPoint(startPoint);
		player = unitComponent.GetComponent<Player>();
		player.enabled = false;
		GameManager.SetGUIVisible(false);
		EventManager.UpdateAllControllers();
		CameraControl._cameraControl.ResetPosition();
		player.Resurrection();
		if (GameManager.gameState == GameState.GameProcess)
		{
			GameManager.GoToStartDialog();
		}
		EventManager.DeferredCall(EndSpawnPlayer, 1);
	}
	private void EndSpawnPlayer()
	{
		SetInsideObjectsActive(false);
		GameManager.SetGUIVisible(true);
		player.enabled = true;
		isAvailable = true;
	}
}

public class CommandSpawnPoints
{
    public Command command;
    public List<UnitSpawnPoint> spawnPoints = new List<UnitSpawnPoint>(30);
    public CommandSpawnPoints(Command _command, UnitSpawnPoint _spawnPoint)
    {
        command = _command;
	    spawnPoints.Add(_spawnPoint);
    }

    public void Add(UnitSpawnPoint spawnPoint)
    {
        spawnPoints.Add(spawnPoint);
    }

	private static int count;
	private static int index;
    /// <summary>
    /// Tries every point once from a random one on, so null comes back only when none is free.
    /// </summary>
    public UnitSpawnPoint GetAvailableSpawnPoint()
    {
		count = spawnPoints.Count;
		index = Random.Range(0, count);
        for (int i = 0; i < count; i++)
        {
            // The index advances before the first check, so the search starts one past the random
            // draw.
            index = (index + 1) % count;
            if (spawnPoints[index].isAvailable)
            {
                return spawnPoints[index];
            }
        }
        return null;
    }
}
