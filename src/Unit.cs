/*
 * Tracks every combat unit's team, health, lives, damage and death, and finds targets for it.
 * Awake registers the unit in the static list and finds or creates the UnitsCollection for its
 * command. Start then adds each non-static unit to every collection whose command is hostile to
 * it, so each collection holds that command's enemies. ApplyDamage schedules Die, which either
 * hides a static unit until UpdateDeadUnits revives it or hands a mobile unit to UnitSpawnPoint
 * for respawning. Most helpers keep intermediate values in static fields shared by all units.
 */
using UnityEngine;
using System.Collections.Generic;

public enum Command { A, B, C, D }
public enum Relation { Friendly, Neutral, Hostile }

public class Unit : ExtendedBehaviour
{
    /// <summary>
    /// Seconds of real time a dead static unit stays hidden before UpdateDeadUnits revives it.
    /// </summary>
    private const float resurrectionTime = 10;
    [HideInInspector] public GameObject _gameObject;
    [HideInInspector] public Transform _transform;
    [HideInInspector] public Rigidbody _rigidbody;
    public Command command;
    public static List<Unit> units = new List<Unit>(50);
    private Turret _turret;
    [HideInInspector] public float maxHealth;
    public float health = 100;
    public int maxLivesCount = 2;
    [HideInInspector] public int livesCount;
    public bool isStatic;
    public Explosion explosion;
    public ForceSphere forceSphere;
    /// <summary>
    /// Static units that died and are waiting to be revived, in order of death.
    /// </summary>
    public static List<Unit> deadStaticUnits = new List<Unit>(50);

    /// <summary>
    /// Row is the asking side and column the other side, and the table is symmetric. D is hostile
    /// to everyone else, A to C and D, while B is neutral to A and C.
    /// </summary>
    public static Relation[,] CommandsRelations = new Relation[,] { 
        {Relation.Friendly, Relation.Neutral,  Relation.Hostile,  Relation.Hostile },
        {Relation.Neutral,  Relation.Friendly, Relation.Neutral,  Relation.Hostile },
        {Relation.Hostile,  Relation.Neutral,  Relation.Friendly, Relation.Hostile },
        {Relation.Hostile,  Relation.Hostile,  Relation.Hostile,  Relation.Friendly }};

    public static Color[] commandColors = new Color[] 
    { Color.green, Color.yellow, Color.red, Color.red };

    /// <summary>
    /// GetTarget multiplies a candidate's cost by enemyCount + 1.
    /// </summary>
    [HideInInspector] public int enemyCount;
    /// <summary>
    /// Holds one collection per command seen so far; each holds the units hostile to that command.
    /// </summary>
    private static List<UnitsCollection> commands = new List<UnitsCollection>(4);
    public static bool unitsActive = true;
    private static bool existCommand;
    private static UnitsCollection newCollection;
    /// <summary>
    /// The collection for this unit's own command, which holds the units hostile to it.
    /// </summary>
    private UnitsCollection enemies;
    private MyCompass.Target target;
    public bool destroyed;
    private static float damageScale;
    private static float resultDamage;
    private Unit lastAggressor;
    private float deadTime;

    void Awake()
    {
        _gameObject = gameObject;
        _transform = transform;
        _rigidbody = rigidbody;
        _turret = GetComponent<Turret>();
        // maxHealth copies the inspector health value, so health must be set before the object
        // wakes.
        maxHealth = health;
        livesCount = maxLivesCount;
        units.Add(this);
        // existCommand is a shared static flag, so it is reset before each search.
        existCommand = false;

        for (int i = 0; i < commands.Count; i++)
        {
            if (commands[i].command == command)
            {
                existCommand = true;
                    enemies = commands[i];
                break;
            }
        }
        // The first unit of a command creates its collection; later units of that command reuse
        // it.
        if (!existCommand)
        {
            newCollection = new UnitsCollection(command);
            commands.Add(newCollection);
            enemies = newCollection;
        }
    }

    void Start()
    {
        // The player gets no compass mark. Player._unit must already be set here, because
        // IsHostile reads its command. The flag passed is whether this unit is not hostile to the
        // player.
        if (!isStatic && _transform != Player._transform)
        {
            target = MyCompass.instance.AddTarget(_transform, !IsHostile(Player._unit));
        }
        // Static units are never added to any collection, so GetTarget, GetVictim, DetectUnit and
        // ActivatedBomb never see them.
        if (!isStatic)
        {
            for (int i = 0; i < commands.Count; i++)
            {
                // Because Awake runs for all scene units before any Start, their commands'
                // collections already exist here. For example, a D unit joins the A, B and C
                // collections.
                if (CommandsRelations[(int)commands[i].command, (int)command] == Relation.Hostile)
                {
                    commands[i].units.Add(this);
                }
            }
        }
    }

    /// <summary>
    /// Returns the collection of units hostile to _command, or null if no unit of that command has
    /// woken yet.
    /// </summary>
    public static UnitsCollection GetEnemies(Command _command)
    {
        for (int i = 0; i < commands.Count; i++)
        {
            if (commands[i].command == _command)
            {
                return commands[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Empties the static registries so a new scene starts without stale units.
    /// </summary>
    public static void ReInitUnits()
    {
        units.Clear();
        commands.Clear();
        deadStaticUnits.Clear();
    }

    public void ApplyDamage(float damage, Unit unit)
    {
        // An active force sphere cuts incoming damage to a quarter.
        if (forceSphere == null || !forceSphere.activated)
        {
            damageScale = 1;
        }
        else
        {
            damageScale = 0.25f;
        }
        // The difficulty factor runs from half damage at level 0 to full damage at level 16. For
        // example, 40 damage through an active sphere at level 8 gives 40 × 0.25 × 0.75 = 7.5.
        damageScale *= 0.5f + 0.5f * DifficultyManager.manager.level / 16;
        resultDamage = damage * damageScale;

        // Score counts only the damage that actually removes health, so a 30-point hit on a unit
        // with 10 health left adds 10.
        if (unit == Player._unit && health >= 0 && IsHostile(unit))
        {
            GameManager.playerScore += 1 * Mathf.Min(resultDamage, health);
        }

        // The aggressor is recorded only while the unit is alive, so hits on a dying wreck do not
        // change who gets the kill.
        if (health > 0)
        {
            lastAggressor = unit;
        }
        health = Mathf.Max(0, health - resultDamage);

        // destroyed ensures death is scheduled only once; Die runs after a random delay of 0.5 to
        // 2 seconds.
        if (health == 0 && !destroyed)
        {
            EventManager.DeferredCall(Die, Random.Range(0.5f, 2f));
            destroyed = true;
        }
    }

    private void Die()
    {
        // Fires the Destroy actions, then drops all registered actions.
        CallActions("Destroy");
        ClearActions();
        CacheManager.Create(explosion, _transform.position, _transform.rotation);

        // A bonus drops only when the player dealt the last recorded hit.
        if (lastAggressor == Player._unit)
        {
            CacheManager.Create(BonusesManager.GetRandomBonus(), transform.position, Random.rotation);
        }

        // Static units are hidden and queued for timed revival; mobile units go to the respawn
        // logic instead.
        if (isStatic)
        {
            gameObject.SetActive(false);
            deadStaticUnits.Add(this);
            deadTime = Time.realtimeSinceStartup;
            _turret.Deactivate();
            if (target != null)
            {
                target.visible = false;
            }
        }
        else
        {
            Player.UnitDied(_transform);
            Resurrection();
        }
        // Points go to the opposing side: losing an A unit credits D, and losing a D unit credits
        // A. B and C losses add nothing.
        if (command == Command.A)
        {
            GameManager.CommandDScore++;
        }
        if (command == Command.D)
        {
            GameManager.CommandAScore++;
        }
    }

    private static float realtimeSinceStartup;
    /// <summary>
    /// Revives each queued static unit that has been dead longer than resurrectionTime.
    /// </summary>
    public static void UpdateDeadUnits()
    {
        realtimeSinceStartup = Time.realtimeSinceStartup;
        for (int i = 0; i < deadStaticUnits.Count; i++)
        {
            if (realtimeSinceStartup - deadStaticUnits[i].deadTime > resurrectionTime)
            {
                deadStaticUnits[i].Resurrection();
                deadStaticUnits.RemoveAt(i);
                // Steps back after RemoveAt so the unit shifted into slot i is not skipped.
                i--;
            }
        }
    }

    /// <summary>
    /// Mobile units respawn at a free spawn point of their command. Static units come back in place
    /// with full health, their compass mark and an active turret.
    /// </summary>
    private void Resurrection()
    {
        if (!isStatic)
        {
            UnitSpawnPoint.RespawnMe(this);
        }
        else
        {
            destroyed = false;
            health = maxHealth;
            gameObject.SetActive(true);
            if (target != null)
            {
                target.visible = true;
            }
            _turret.Activate();
        }
    }

    /// <summary>
    /// Places the unit at the spawn point moving forward at 7.5 units per second, clears its spin
    /// and restores full health. livesCount is left unchanged.
    /// </summary>
    public void InitInSpawnPoint(Transform spawnPoint)
    {
        _transform.position = spawnPoint.position;
        _transform.rotation = spawnPoint.rotation;
        _rigidbody.velocity = 7.5f * spawnPoint.forward;
        _rigidbody.angularVelocity = Vector3.zero;
        _rigidbody.inertiaTensorRotation = Quaternion.identity;
        destroyed = false;
        health = maxHealth;
    }

    /// <summary>
    /// Looks up the relation table with this unit's command as the row.
    /// </summary>
    public Relation GetRelation(Unit unit)
    {
        return CommandsRelations[(int)command, (int)unit.command];
    }

    public bool IsFriendly(Unit unit)
    {
        return (CommandsRelations[(int)command, (int)unit.command] == Relation.Friendly);
    }

    public bool IsNeutral(Unit unit)
    {
        return (CommandsRelations[(int)command, (int)unit.command] == Relation.Neutral);
    }

    public bool IsHostile(Unit unit)
    {
        return (CommandsRelations[(int)command, (int)unit.command] == Relation.Hostile);
    }

    /// <summary>
    /// Sets the global flag and shows or hides every unit except the player.
    /// </summary>
    public static void SetUnitsActive(bool active)
    {
        unitsActive = active;
        for (int i = 0; i < units.Count; i++)
        {
            // A dead static unit stays hidden until UpdateDeadUnits brings it back.
            if (units[i] != Player._unit && !deadStaticUnits.Contains(units[i]))
            {
                units[i]._gameObject.SetActive(active);
            }
        }
    }

    private static float updatePortion = 0.05f;
    private static int count;
    private static int iterations;
    private static float distanceToBomb;
    /// <summary>
    /// Spreads the proximity test over several calls. Each call checks ceil(5%) of the enemies,
    /// resuming at the caller's index and wrapping around. For example, 30 enemies means 2 checks
    /// per call, so all are covered in 15 calls. An empty list runs no checks and returns false.
    /// </summary>
    public static bool ActivatedBomb(Vector3 _position, float _radius, UnitsCollection _enemies, ref int index)
    {
        count = _enemies.units.Count;
        iterations = Mathf.CeilToInt(count * updatePortion);
        for (int i = 0; i < iterations; i++)
        {
            // Applying the modulo at each step keeps index valid even if the list shrank since the
            // last call.
            index %= count;
            distanceToBomb = Vector3.Distance(_position, _enemies.units[index]._transform.position);
            if (distanceToBomb < _radius)
            {
                return true;
            }
            index++;
        }
        return false;
    }

    private static Unit returnedTarget;
    private static float minDifficulty;
    private static float difficulty;
    private static int returnedTargetIndex;

    private static Vector3 directionToTarget;
    /// <summary>
    /// Picks the non-destroyed enemy with the lowest cost: distance × facing factor × (enemyCount +
    /// 1). The facing factor, (3 − dot)/2, runs from 1 straight ahead to 2 straight behind. So an
    /// enemy 100 away ahead (cost 100) beats one 60 away behind (cost 120). Returns null when the
    /// list is empty or all its units are destroyed.
    /// </summary>
    public Unit GetTarget()
    {
        returnedTarget = null;
        minDifficulty = float.MaxValue;
        returnedTargetIndex = -1;
        for (int i = 0; i < enemies.units.Count; i++)
        {
            if (!enemies.units[i].destroyed)
            {
                directionToTarget = enemies.units[i]._transform.position - _transform.position;
                difficulty = directionToTarget.magnitude *
                    (3 - Vector3.Dot(_transform.forward, directionToTarget.normalized)) / 2 *
                        (enemies.units[i].enemyCount + 1);

                if (difficulty < minDifficulty)
                {
                    minDifficulty = difficulty;
                    returnedTargetIndex = i;
                }
            }
        }
        if (returnedTargetIndex != -1)
        {
            returnedTarget = enemies.units[returnedTargetIndex];
        }
        return returnedTarget;
    }

    private static float rayLength;
    private static float m1, m2;
    private static float victimDifficulty;
    private static float victimMinDifficulty;
    private static Vector3 rayStart;
    private static Vector3 rayDirection;
    private static Vector3 resultPosition;
    private static Vector3 v, v1, v2;
    private static RaycastHit hit;
    /// <summary>
    /// Aims along startPoint's forward ray, cut short at the first raycastMask hit, and by default
    /// returns the ray's end with a delay of 1. An enemy in front and nearer than the ray's end is
    /// a candidate if it lies at least 2 × explosionRadius along the ray and within explosionRadius
    /// of it. The candidate nearest along the ray wins.
    /// </summary>
    public Vector3 GetVictim(Transform startPoint, float fireDistance, float explosionRadius, LayerMask raycastMask, out float explosionDelay)
    {
        rayLength = fireDistance;
        explosionDelay = 1;
        rayStart = startPoint.position;
        rayDirection = startPoint.forward;
        if (Physics.Raycast(rayStart, rayDirection, out hit, fireDistance, raycastMask))
        {
            rayLength = Vector3.Distance(rayStart, hit.point);
        }

        resultPosition = rayStart + rayDirection * rayLength;

        victimMinDifficulty = float.MaxValue;
        for (int i = 0; i < enemies.units.Count; i++)
        {
            v = enemies.units[i]._transform.position - rayStart;

            if (Vector3.Dot(rayDirection, v.normalized) > 0 && v.magnitude < rayLength)
            {
                // v1 is the part of v along the ray and v2 the sideways offset from it.
                v1 = Vector3.Project(v, rayDirection);
                v2 = v - v1;
                m1 = v1.magnitude;
                m2 = v2.magnitude;
                victimDifficulty = m1 / rayLength;

                if (victimDifficulty < victimMinDifficulty && m1 >= 2 * explosionRadius && m2 <= explosionRadius)
                {
                    victimMinDifficulty = victimDifficulty;
                    resultPosition = rayStart + v1;
                    // The delay is the fraction of fireDistance covered. For example, with
                    // fireDistance 100 and radius 5, an enemy 40 along the ray and 3 off it gives
                    // the point 40 along and a delay of 0.4.
                    explosionDelay = v1.magnitude / fireDistance;
                }
            }
        }
        return resultPosition;
    }

    private Transform detectedUnitTransform;
    private Unit detectedUnit;
    private static Vector3 directionToUnit;
    private static float angle;
    private static float unitDifficulty;
    private static float distanceToUnit;
    private static int detectedUnitIndex;
    private static int iterationsCount;
    private static int unitIndex = 0;
    private static int unitsCount;
    private static float minUnitDifficulty = float.MaxValue;

    /// <summary>
    /// Keeps a lock on an enemy while it stays active and within maxDistance and maxAngle, scoring
    /// units by distance × angle in degrees. Without autoguide, each call also checks up to five
    /// enemies for a lower score, and a held lock sets the bar a new unit must beat. With
    /// autoguide, it only keeps or drops the existing lock and never acquires a new one.
    /// </summary>
    public Transform DetectUnit(float maxDistance, float maxAngle, bool autoguide)
    {
        if (detectedUnitTransform != null)
        {
            directionToUnit = detectedUnitTransform.position - _transform.position;
            distanceToUnit = directionToUnit.magnitude;
            angle = Vector3.Angle(_transform.forward, directionToUnit);
            unitDifficulty = distanceToUnit * angle;
            // Leaving range or angle, or becoming inactive, drops the lock; otherwise the lock's
            // score becomes the bar for new candidates.
            if (distanceToUnit < maxDistance && angle < maxAngle && detectedUnit._gameObject.activeSelf)
            {
                minUnitDifficulty = unitDifficulty;
            }
            else
            {
                detectedUnitTransform = null;
            }
        }
        else
        {
            minUnitDifficulty = float.MaxValue;
        }

        if (!autoguide)
        {
            detectedUnitIndex = -1;
            unitsCount = enemies.units.Count;
            // The scan cursor unitIndex is static, so all units share one round-robin position
            // across their different enemy lists.
            iterationsCount = Mathf.Min(5, unitsCount);
            for (int i = 0; i < iterationsCount; i++)
            {
                // Wrapping at each step keeps the cursor in range after list changes; an empty
                // list skips the loop.
                unitIndex %= unitsCount;
                if (enemies.units[unitIndex]._gameObject.activeSelf)
                {
                    directionToUnit = enemies.units[unitIndex]._transform.position - _transform.position;
                    distanceToUnit = directionToUnit.magnitude;
                    angle = Vector3.Angle(_transform.forward, directionToUnit);
                    unitDifficulty = distanceToUnit * angle;
                    if (distanceToUnit < maxDistance && angle < maxAngle && unitDifficulty < minUnitDifficulty)
                    {
                        minUnitDifficulty = unitDifficulty;
                        detectedUnitIndex = unitIndex;
                    }
                }
                unitIndex++;
            }
            if (detectedUnitIndex != -1)
            {
                detectedUnitTransform = enemies.units[detectedUnitIndex]._transform;
                detectedUnit = enemies.units[detectedUnitIndex];
            }
        }
        return detectedUnitTransform;
    }

    private static int resultIndex;
    private static float unitDistance;
    /// <summary>
    /// A shared five-slot buffer returned by every OverlapSphere call, so its contents are
    /// overwritten by the next call.
    /// </summary>
    private static OverlapSphereResult[] overlapSphereResults = new OverlapSphereResult[5];
    /// <summary>
    /// Collects units of every command that lie strictly within _distance, in list order, stopping
    /// at five. Any unused slots are set to null.
    /// </summary>
    public static OverlapSphereResult[] OverlapSphere(Vector3 _position, float _distance)
    {
        resultIndex = 0;
        for (int i = 0; i < units.Count && resultIndex < overlapSphereResults.Length; i++)
        {
            unitDistance = Vector3.Distance(_position, units[i]._transform.position);
            if (unitDistance < _distance)
            {
                overlapSphereResults[resultIndex] = new OverlapSphereResult(units[i], unitDistance);
                resultIndex++;
            }
        }
        for (int i = resultIndex; i < overlapSphereResults.Length; i++ )
        {
            overlapSphereResults[i] = null;
        }
        return overlapSphereResults;
    }
}

/// <summary>
/// Pairs a unit with its distance from an OverlapSphere query point.
/// </summary>
public class OverlapSphereResult
{
    public Unit unit;
    public float distance;
    public OverlapSphereResult(Unit _unit, float _distance)
    {
        unit = _unit;
        distance = _distance;
    }
}

/// <summary>
/// A command plus the units hostile to it, filled in by Unit.Start.
/// </summary>
public class UnitsCollection
{
    public Command command;
    public List<Unit> units;
    public UnitsCollection(Command _command)
    {
        command = _command;
        units = new List<Unit>(50);
    }
}
