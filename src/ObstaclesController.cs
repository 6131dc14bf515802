/*
 * Plans where obstacles, alcohol bottles and powerups go along the track, as requests keyed by
 * terrain part index, and later places pooled instances on each terrain part as it is generated.
 * Awake builds the prefab catalogs and the two drifting frequencies, and Start registers every
 * prefab with the object pool. Restart must run before any planning, because it creates the shared
 * request list and the lists of placed instances and blocked parts. PlanTutorialObstacles or
 * PlanObstacles then append requests and return the parts that obstacles occupy. GenerateObstacle
 * turns the requests for one part into instances, and Update drops instances whose parent is no
 * longer a terrain part.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class ObstaclesController : MonoBehaviour
{
    public const int TutorialLength = 330;
    /// <summary>
    /// Part index below which the minimum gap between survival bottles grows linearly from zero;
    /// from this index on, the minimum gap equals the maximum.
    /// </summary>
    private const int AlcoholSurvivalDecreacingLenght = 1000;

    /// <summary>
    /// Read in order by PlanTutorialObstacles, one entry per tutorial request, so it needs at least
    /// ten entries.
    /// </summary>
    private static readonly int[] TutorialObstaclePositionsConst = {50, 70, 90, 110, 160, 175, 190, 232, 250, 260};

    /// <summary>
    /// Prefab catalog, rebuilt in Awake from the hindrance and item properties; lookups by type
    /// take the first match.
    /// </summary>
    public List<Obstacle> obstacles;
    /// <summary>
    /// GenerateObstacle ignores terrain parts whose index is below this value.
    /// </summary>
    public int startAtPart;
    /// <summary>
    /// Pooled instances placed on terrain parts; Update removes those no longer parented to a
    /// TerrainPart.
    /// </summary>
    public List<Obstacle> generatedObstacles;
    public int[] tutorialObstaclePositions;
    /// <summary>
    /// When false, GenerateObstacle places nothing, though planned requests stay queued.
    /// </summary>
    public bool generationEnabled = true;

    private List<int> obstaclesLastIndexes;
    /// <summary>
    /// Every pending placement across all planned parts, in the order it was appended; created in
    /// Restart.
    /// </summary>
    private List<ObstacleRequest> requests;
    /// <summary>
    /// Spacing of obstacle slots in PlanObstacles: Period parts between slots, drifting after each
    /// slot.
    /// </summary>
    private ChangingFrequency obstaclesFreq;
    /// <summary>
    /// Chance that a one-stripe obstacle gets a second copy in another lane.
    /// </summary>
    private ChangingFrequency doubleStripeFreq;
    private List<Obstacle> oneStripeObstacles;
    private List<Obstacle> allStripeObstacles;
    /// <summary>
    /// Absolute part indices where PlanObstacles must not place an obstacle; filled by the range
    /// overload of RemoveObstacleRequests.
    /// </summary>
    private List<int> noObstaclesParts;
    /// <summary>
    /// Indices into Powerups already handed out in the current cycle of GetNextPowerUpItem.
    /// </summary>
    private List<int> AppearedItemShown;
    private float lasttime;
    private int obstaclesGenerated;

    /// <summary>
    /// Series lengths: wine and no-wine are counted in non-bottle parts by PlanAlcoholNormal; the
    /// stripe series are counted in obstacle slots by PlanObstacles.
    /// </summary>
    private int wineSeriesLenght = 20;
    private int noWineSeriesLenght = 10;
    private int allStripesSeriesLenght = 5;
    private int oneStripeSeriesLenght = 5;
    /// <summary>
    /// 1/0.2857143 is just under 3.5, so the bottle period comes out as 4 parts.
    /// </summary>
    private float alcoholFreq = 0.2857143f;
    /// <summary>
    /// Gives a powerup slot every 200 parts.
    /// </summary>
    private float powerupsFreq = 0.005f;

    public static ObstaclesController Instance { get; private set; }

    private List<Obstacle> Obstacles { get; set; }
    private List<Obstacle> Powerups { get; set; }
    private Obstacle Wine { get; set; }

    public int AlcoholPeriod
    {
        get { return Mathf.CeilToInt(1f/alcoholFreq); }
    }

    /// <summary>
    /// Searches only the planned requests of the given type; null when none lies within dist parts
    /// of index.
    /// </summary>
    public static ObstacleRequest NearestObstacleOfType(Obstacle.ObstacleType type, int index, int dist)
    {
        return NearestObstacle(Instance.requests.Where(request => request.Type == type).ToList(), index, dist);
    }

    /// <summary>
    /// Returns a request at exactly index as soon as one is found; otherwise the closest within
    /// dist, with ties kept by the earlier list entry. Example: index 10, dist 5, requests at 7 and
    /// 13 both lie 3 away, so the one listed first wins.
    /// </summary>
    private static ObstacleRequest NearestObstacle(ICollection<ObstacleRequest> reqs, int index, int dist)
    {
        if (reqs.Count == 0)
        {
            return null;
        }
        ObstacleRequest nearest = null;
        foreach (ObstacleRequest request in reqs)
        {
            if (Mathf.Abs(request.IndexNumber - index) > dist)
            {
                continue;
            }
            if (request.IndexNumber - index == 0)
            {
                return request;
            }
            if (nearest == null)
            {
                nearest = request;
            }
            else if (Mathf.Abs(request.IndexNumber - index) < Mathf.Abs(nearest.IndexNumber - index))
            {
                nearest = request;
            }
        }
        return nearest;
    }

    /// <summary>
    /// First prefab of that type, or null when the catalog has none; callers here dereference the
    /// result directly.
    /// </summary>
    private static Obstacle GetObstacle(Obstacle.ObstacleType type)
    {
        return Instance.obstacles.FirstOrDefault(obstacle => obstacle.Type == type);
    }

    /// <summary>
    /// Keeps the prefabs whose environmentTypes list contains the given environment.
    /// </summary>
    private List<Obstacle> GetObstaclesForEnvironment(List<Obstacle> obstacles,
                                                      BuildingsController.Environment.EnvironmentType environment)
    {
        return obstacles.Where(obstacle => obstacle.environmentTypes.Exists(type => type == environment)).ToList();
    }

    /// <summary>
    /// Queues the fixed tutorial sequence. The arcs carry a FreeStripes lane directly, so bottles
    /// planned near them can use the open lane.
    /// </summary>
    public List<int> PlanTutorialObstacles()
    {
        tutorialObstaclePositions = TutorialObstaclePositionsConst;
        var tutorialRequests = new List<ObstacleRequest>
            {
                new ObstacleRequest
                    {
                        Type = Obstacle.ObstacleType.ArcLeft,
                        IndexNumber = tutorialObstaclePositions[0],
                        FreeStripes = new List<int> {-1}
                    },
                new ObstacleRequest
                    {
                        Type = Obstacle.ObstacleType.ArcMiddle,
                        IndexNumber = tutorialObstaclePositions[1],
                        FreeStripes = new List<int> {0}
                    },
                new ObstacleRequest
                    {
                        Type = Obstacle.ObstacleType.ArcRight,
                        IndexNumber = tutorialObstaclePositions[2],
                        FreeStripes = new List<int> {1}
                    },
                new ObstacleRequest
                    {
                        Type = Obstacle.ObstacleType.ArcMiddle,
                        IndexNumber = tutorialObstaclePositions[3],
                        FreeStripes = new List<int> {0}
                    },
                new ObstacleRequest {Type = Obstacle.ObstacleType.Bridge, IndexNumber = tutorialObstaclePositions[4]},
                new ObstacleRequest {Type = Obstacle.ObstacleType.Bridge, IndexNumber = tutorialObstaclePositions[5]},
                new ObstacleRequest {Type = Obstacle.ObstacleType.Bridge, IndexNumber = tutorialObstaclePositions[6]},
                new ObstacleRequest {Type = Obstacle.ObstacleType.ArcLanterns, IndexNumber = tutorialObstaclePositions[7]},
                new ObstacleRequest {Type = Obstacle.ObstacleType.DragonsFire, IndexNumber = tutorialObstaclePositions[8]},
                new ObstacleRequest {Type = Obstacle.ObstacleType.DragonsFire, IndexNumber = tutorialObstaclePositions[9]}
            };

        // Each obstacle with a length blocks floor(length/4) parts on each side of its index; a
        // length of 10 blocks index-2 through index+2.
        var occupiedParts = new List<int>();
        foreach (ObstacleRequest request in tutorialRequests)
        {
            Obstacle obstacle = GetObstacle(request.Type);
            int halfLength = Mathf.FloorToInt(obstacle.lenght/4f);
            // Zero-length obstacles block no parts, though halfLength was already computed above.
            if (obstacle.lenght < 0.001f)
            {
                continue;
            }
            for (int offset = -halfLength; offset != halfLength + 1; offset++)
            {
                occupiedParts.Add(request.IndexNumber + offset);
            }
        }
        // Appended to the shared list without Init; FreeStripes was set explicitly above.
        requests.AddRange(tutorialRequests);
        return occupiedParts;
    }

    /// <summary>
    /// Plans count parts starting at absolute part startAt; i is relative, and requests use i +
    /// startAt. Obstacles are placed first, then bottles that react to them, then powerups that
    /// avoid both.
    /// </summary>
    public List<int> PlanObstacles(int count, int startAt, BuildingsController.Environment.EnvironmentType environment)
    {
        var obstacleRequests = new List<ObstacleRequest>();
        var occupiedParts = new List<int>();
        int seriesCounter = 0;
        bool oneStripeSeries = false;
        // The first slot is one period in, never at relative part 0.
        int nextObstacle = obstaclesFreq.Period;

        for (int i = 0; i != count; i++)
        {
            if (i != nextObstacle)
            {
                continue;
            }
            // Both frequencies drift at every slot, including slots that are later skipped.
            obstaclesFreq.Change();
            doubleStripeFreq.Change();

            // && binds tighter than ||, so each series length is checked against its own mode.
            // With length 5, the switch happens when the counter reaches 6, so each series spans
            // six slots; planning always opens with an all-stripe series.
            if (!oneStripeSeries && seriesCounter >= allStripesSeriesLenght + 1 ||
                oneStripeSeries && seriesCounter >= oneStripeSeriesLenght + 1)
            {
                oneStripeSeries = !oneStripeSeries;
                seriesCounter = 0;
                // Leaving a one-stripe series inserts a 20-part gap and restarts slot spacing from
                // here.
                if (!oneStripeSeries)
                {
                    nextObstacle = i + 20;
                    continue;
                }
            }
            nextObstacle += obstaclesFreq.Period;
            // Counted before the blocked-part check, so blocked slots still use up the series.
            seriesCounter++;

            if (noObstaclesParts.Contains(i + startAt))
            {
                continue;
            }

            List<Obstacle> candidates = GetObstaclesForEnvironment(oneStripeSeries ? oneStripeObstacles : allStripeObstacles,
                                                                   environment);
            float[] probabilities = candidates.Select(obstacle => obstacle.Frequency).ToArray();
            // The returned index is range-checked, so any value outside the candidate list skips
            // the slot.
            int chosen = Tools.IntFromProbabilities(probabilities);
            Obstacle obstacleToPlace = null;
            if (chosen >= 0 && chosen < candidates.Count)
            {
                obstacleToPlace = candidates[chosen];
            }
            // Unity's bool conversion, true only for a live object.
            if (!obstacleToPlace)
            {
                continue;
            }

            // Random.Range with ints excludes the maximum, so one-stripe obstacles get lane -1, 0
            // or 1; wide ones sit at 0.
            int stripe = obstacleToPlace.Width == Obstacle.ObstacleWidth.OneStripe ? Random.Range(-1, 2) : 0;
            float height;
            if (obstacleToPlace.Position == Obstacle.ObstaclePosition.CharacterLevel)
            {
                height = PersonController.Instance.StationaryPosition.y;
            }
            else
            {
                height = TerrainController.Instance.transform.position.y;
            }

            // Dragons are requested 20 parts beyond their slot, with the lane boxed into InitObj;
            // the occupied parts below still center on the unshifted slot.
            bool isDragon = obstacleToPlace.Type == Obstacle.ObstacleType.Dragon;
            var request = new ObstacleRequest
                {
                    IndexNumber = i + startAt + (isDragon ? 20 : 0),
                    Type = obstacleToPlace.Type,
                    Stripe = stripe,
                    Height = height,
                    InitObj = isDragon ? (object) stripe : null
                };
            // Gives arc types their FreeStripes, which GetAlcoholInfo reads for bottle lanes.
            request.Init();
            obstacleRequests.Add(request);

            // A second copy only when the drifting chance is at least 0.1 and the random draw
            // falls within it. The copy constructor leaves FreeStripes null, and the lane is
            // picked from the other two, so a copy of a lane 0 request goes to -1 or 1.
            if (oneStripeSeries && doubleStripeFreq.Frequency >= 0.1f && doubleStripeFreq.Frequency >= Random.value)
            {
                var secondRequest = new ObstacleRequest(request);
                var stripes = new List<int> {-1, 0, 1};
                stripes.Remove(Mathf.RoundToInt(request.Stripe));
                secondRequest.Stripe = stripes[Random.Range(0, stripes.Count)];
                obstacleRequests.Add(secondRequest);
            }

            // Occupied parts are only reported for the default environment.
            if (obstacleToPlace.lenght > 0.001f && environment == default(BuildingsController.Environment.EnvironmentType))
            {
                int halfLength = Mathf.FloorToInt(obstacleToPlace.lenght/4f);
                for (int offset = -halfLength; offset != halfLength + 1; offset++)
                {
                    occupiedParts.Add(i + startAt + offset);
                }
            }
        }

        // Bottles are planned from the finished obstacle list, so this must follow the loop above.
        List<ObstacleRequest> alcoholRequests = GameController.IsSurvival
                                                     ? PlanAlcoholSurvival(count, startAt, obstacleRequests)
                                                     : PlanAlcoholNormal(count, startAt, obstacleRequests);

        int powerupPeriod = Mathf.CeilToInt(1f/powerupsFreq);
        var powerupRequests = new List<ObstacleRequest>();
        // Slots fall where (i + 1) is a multiple of the period, so relative parts 199, 399 and so
        // on with period 200.
        for (int i = 0; i != count; i++)
        {
            if ((i + 1)%powerupPeriod != 0)
            {
                continue;
            }
            int powerupIndex = GetNextPowerUpItem();
            if (powerupIndex == -1)
            {
                continue;
            }
            Obstacle powerup = Powerups[powerupIndex];
            // A powerup within 5 parts of an obstacle is moved to 5 parts before it. A slot at
            // 1199 with an obstacle at 1201 goes to 1196.
            ObstacleRequest nearestObstacle = NearestObstacle(obstacleRequests, i + startAt, 5);
            int position = nearestObstacle == null ? i + startAt : nearestObstacle.IndexNumber - 5;
            // Lanes are redrawn until they differ from a bottle within 2 parts; the bottle lane is
            // rounded because smoothing can leave it fractional.
            ObstacleRequest nearestBottle = NearestObstacle(alcoholRequests, position, 2);
            int stripe;
            do
            {
                stripe = Random.Range(-1, 2);
            } while (nearestBottle != null && stripe == Mathf.RoundToInt(nearestBottle.Stripe));
            powerupRequests.Add(new ObstacleRequest {Type = powerup.Type, IndexNumber = position, Stripe = stripe, Height = 1f});
        }

        // Appended in this order, which GetObstacleRequest keeps when it returns the requests of
        // one part.
        var allRequests = new List<ObstacleRequest>();
        allRequests.AddRange(obstacleRequests);
        allRequests.AddRange(alcoholRequests);
        allRequests.AddRange(powerupRequests);
        requests.AddRange(allRequests);
        return occupiedParts;
    }

    /// <summary>
    /// Hands out powerup indices without repeating until every one has been used, then starts a new
    /// cycle. The first pick of a cycle is random; the rest scan from the end of Powerups for the
    /// highest unused index. With three powerups and a first pick of 1, the cycle goes 1, 2, 0.
    /// </summary>
    private int GetNextPowerUpItem()
    {
        if (AppearedItemShown == null)
        {
            AppearedItemShown = new List<int>();
        }
        if (AppearedItemShown.Count >= Powerups.Count)
        {
            AppearedItemShown.Clear();
        }
        if (AppearedItemShown.Count == 0)
        {
            // Seeded with the current clock second, so cycles started within the same second open
            // with the same powerup.
            int first = new System.Random(System.DateTime.Now.Second).Next(Powerups.Count);
            AppearedItemShown.Add(first);
            return first;
        }

        var remaining = new List<Obstacle>();
        remaining.AddRange(Powerups);
        int index = -1;
        while (remaining.Count > 0)
        {
            Obstacle candidate = remaining.ElementAtOrDefault(remaining.Count - 1);
            if (candidate == null)
            {
                break;
            }
            index = Powerups.IndexOf(candidate);
            if (index > -1 && AppearedItemShown.IndexOf(index) == -1)
            {
                AppearedItemShown.Add(index);
                break;
            }
            remaining.Remove(candidate);
        }
        return index;
    }

    /// <summary>
    /// Gap to the next survival bottle from the runner speed at that part; z is taken as index
    /// times 8. The maximum gap reduces to speed / alcoholDecSpeed, and the minimum grows with
    /// index up to AlcoholSurvivalDecreacingLenght. Example: speed 20 and alcoholDecSpeed 2 give a
    /// maximum of 10, and at index 250 a minimum of 2.5. The floored draw is at least 1.
    /// </summary>
    private int GetNextAlcoholSurvivalIndex(int currentIndex)
    {
        float speed = PersonController.Instance.SpeedAtTime(PersonController.Instance.TimeAtZ(currentIndex*4f*2f));
        float maxDistance = speed*8f/PersonController.Instance.alcoholDecSpeed/8f;
        float minDistance = currentIndex > AlcoholSurvivalDecreacingLenght
                                ? maxDistance
                                : maxDistance*(currentIndex/(float) AlcoholSurvivalDecreacingLenght);
        return currentIndex + Mathf.Max(1, Mathf.FloorToInt(Tools.RandomExp(2f, minDistance, maxDistance)));
    }

    /// <summary>
    /// Survival bottles follow the speed-based gaps. The first gap is measured from startAt, so no
    /// bottle lands exactly on startAt, and an index past the range is dropped.
    /// </summary>
    private List<ObstacleRequest> PlanAlcoholSurvival(int count, int startAt, List<ObstacleRequest> obstaclesReq)
    {
        var alcoholRequests = new List<ObstacleRequest>();
        int nextIndex = GetNextAlcoholSurvivalIndex(startAt);
        for (int i = 0; i != count; i++)
        {
            if (i + startAt != nextIndex)
            {
                continue;
            }
            nextIndex = GetNextAlcoholSurvivalIndex(nextIndex);
            // No bottle list or period is passed, so a nearby UpDown obstacle gets a random height
            // side.
            AlcoholBottleInfo info = GetAlcoholInfo(i + startAt, obstaclesReq, null, null);
            alcoholRequests.Add(new ObstacleRequest
                {
                    IndexNumber = i + startAt,
                    Type = Obstacle.ObstacleType.Alcohol,
                    Stripe = info.StripeSet ? info.Stripe : Random.Range(-1, 2),
                    Height = info.Height
                });
        }
        return alcoholRequests;
    }

    /// <summary>
    /// Normal mode places bottles every period parts during wine series, alternating with gaps, and
    /// lets the lane wander. Lane moves are smoothed by giving earlier bottles fractional lanes.
    /// </summary>
    private List<ObstacleRequest> PlanAlcoholNormal(int count, int startAt, List<ObstacleRequest> obstaclesReq)
    {
        lasttime = Time.timeSinceLevelLoad;
        int seriesCounter = 0;
        bool wineSeries = true;
        int stripe = Random.Range(-1, 2);
        int nextStripeChange = 0;
        var bottles = new List<ObstacleRequest>();
        int period = Mathf.CeilToInt(1f/alcoholFreq);

        for (int i = 0; i != count; i++)
        {
            // The counter grows only on non-bottle parts. With period 4 and a 20-part wine series,
            // bottles land on relative parts 0, 4, …, 24 and the switch comes at part 27. After a
            // switch, the next lane change is due at once.
            if (!wineSeries && seriesCounter >= noWineSeriesLenght || wineSeries && seriesCounter >= wineSeriesLenght)
            {
                wineSeries = !wineSeries;
                seriesCounter = 0;
                nextStripeChange = 0;
            }
            else if (i%period != 0)
            {
                seriesCounter++;
            }

            if (!wineSeries || i%period != 0)
            {
                continue;
            }

            int index = i + startAt;
            AlcoholBottleInfo info = GetAlcoholInfo(index, obstaclesReq, bottles, period);
            // Exact match only; with period 4 the counter reads 0, 3, 6, … at bottle slots. The
            // first bottle of a series always matches 0.
            bool changeStripe = seriesCounter == nextStripeChange;
            int previousStripe = 0;

            if (info.StripeSet || changeStripe)
            {
                // A free lane from a nearby arc overrides the wandering lane and takes precedence
                // over a planned lane change.
                if (info.StripeSet)
                {
                    if (stripe != info.Stripe)
                    {
                        // Rewrites earlier bottles into a ramp toward the required lane, stopping
                        // at the first spacing that isn't exactly one period. steps is always even
                        // and at least 2, so the loop ends. Example: lane -1 to required 1 gives
                        // steps 4; the last three bottles become 0.5, 0 and -0.5, going backwards.
                        for (int steps = Mathf.Abs(info.Stripe)*2 + Mathf.Abs(stripe*2), p = 0; p != steps - 1; p++)
                        {
                            if (bottles.Count < p + (p == 0 ? 1 : 2))
                            {
                                break;
                            }
                            if (p == 0 && Mathf.Abs(bottles[bottles.Count - p - 1].IndexNumber - index) != period)
                            {
                                break;
                            }
                            if (p != 0 &&
                                Mathf.Abs(bottles[bottles.Count - p - 1].IndexNumber -
                                          bottles[bottles.Count - p - 2].IndexNumber) != period)
                            {
                                break;
                            }
                            bottles[bottles.Count - p - 1].Stripe = info.Stripe +
                                                                    (stripe > info.Stripe ? 1 : -1)*((p + 1)/2f);
                        }
                        stripe = info.Stripe;
                    }
                }
                else if (changeStripe)
                {
                    // The lane moves one step: the edges go to the middle, and the middle goes to
                    // a random side.
                    previousStripe = stripe;
                    if (stripe == -1)
                    {
                        stripe++;
                    }
                    else if (stripe == 1)
                    {
                        stripe--;
                    }
                    else
                    {
                        stripe += Tools.RandomBool ? 1 : -1;
                    }
                }
                // A new change is scheduled 2 to 7.5 counted parts ahead, rounded up, after either
                // kind of move.
                nextStripeChange = seriesCounter + Mathf.CeilToInt(Tools.RandomExp(2f, 2f, 7.5f));
            }

            // The previous adjacent bottle is set halfway between the lanes, e.g. -0.5 for a move
            // from -1 to 0. previousStripe stays 0 when a free lane took precedence, so that
            // bottle then gets half the new lane.
            if (changeStripe && bottles.Count > 0 && Mathf.Abs(bottles[bottles.Count - 1].IndexNumber - index) == period)
            {
                bottles[bottles.Count - 1].Stripe = (stripe + previousStripe)/2f;
            }

            bottles.Add(new ObstacleRequest
                {
                    IndexNumber = index,
                    Type = Obstacle.ObstacleType.Alcohol,
                    Stripe = stripe,
                    Height = info.Height
                });
        }
        return bottles;
    }

    /// <summary>
    /// Derives a bottle's height and any forced lane from the nearest planned obstacle within 5
    /// parts. alcoReq is only read when alcoholPeriod has a value, so survival planning can pass
    /// null for both.
    /// </summary>
    private AlcoholBottleInfo GetAlcoholInfo(int currentIndex, List<ObstacleRequest> obstaclesReq,
                                             List<ObstacleRequest> alcoReq, int? alcoholPeriod)
    {
        ObstacleRequest nearestRequest = NearestObstacle(obstaclesReq, currentIndex, 5);
        Obstacle nearestObstacle = nearestRequest != null ? GetObstacle(nearestRequest.Type) : null;
        int distance = nearestRequest != null ? Mathf.Abs(nearestRequest.IndexNumber - currentIndex) : 0;
        float height = 0f;
        int stripe = 0;
        bool stripeSet;

        // Only requests with FreeStripes, set by Init or the tutorial, force a lane; a random one
        // is chosen when several are listed.
        if (nearestRequest != null && nearestRequest.FreeStripes != null && nearestRequest.FreeStripes.Count > 0)
        {
            stripe = nearestRequest.FreeStripes[Random.Range(0, nearestRequest.FreeStripes.Count)];
            stripeSet = true;
        }
        else
        {
            stripeSet = false;
        }

        if (nearestObstacle != null)
        {
            if (nearestObstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Up ||
                nearestObstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Down ||
                nearestObstacle.AvoidWay == Obstacle.ObstacleAvoidWay.UpDown)
            {
                int direction;
                if (nearestObstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Up)
                {
                    direction = 1;
                }
                else if (nearestObstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Down)
                {
                    direction = -1;
                }
                else if (alcoholPeriod.HasValue)
                {
                    ObstacleRequest nearestBottle = NearestObstacle(alcoReq, currentIndex, alcoholPeriod.Value + 1);
                    if (nearestBottle != null && Mathf.Abs(nearestBottle.Height) > 0.0001f)
                    {
                        direction = nearestBottle.Height > 0f ? 1 : -1;
                    }
                    else
                    {
                        direction = Tools.RandomBool ? 1 : -1;
                    }
                }
                else
                {
                    direction = Tools.RandomBool ? 1 : -1;
                }
                // Height fades with distance: distance 0 gives 1, distance 2 gives 0.6, and with
                // no obstacle in range the height stays 0.
                height = (5 - distance)/5f*direction;
            }
        }

        return new AlcoholBottleInfo {Height = height, Stripe = stripe, StripeSet = stripeSet};
    }

    /// <summary>
    /// Calls InitObstacle(null) on every placed Alcohol instance.
    /// </summary>
    public static void ReinitBottles()
    {
        List<Obstacle> bottles = Instance.generatedObstacles
                                         .Where(obstacle => obstacle.Type == Obstacle.ObstacleType.Alcohol)
                                         .ToList();
        foreach (Obstacle bottle in bottles)
        {
            bottle.InitObstacle(null);
        }
    }

    /// <summary>
    /// Sets the shared Instance and builds the catalogs. First() requires at least one alcohol
    /// prefab, since it throws on an empty sequence.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        obstacles = new List<Obstacle>();
        obstacles.AddRange(HidrancesProperties.Instance.obstacles);
        obstacles.AddRange(ItemsProperties.Instance.obstacles);

        Obstacles = obstacles.Where(obstacle => Obstacle.IsObstacle(obstacle.gameObject)).ToList();
        // In survival mode only GoldenStaff and Claw count as powerups; Restart repeats this
        // because the mode can change between runs.
        Powerups = obstacles.Where(obstacle => !GameController.IsSurvival
                                                   ? Obstacle.IsPowerUp(obstacle.gameObject)
                                                   : obstacle.Type == Obstacle.ObstacleType.GoldenStaff ||
                                                     obstacle.Type == Obstacle.ObstacleType.Claw).ToList();
        Wine = obstacles.Where(obstacle => Obstacle.IsAlcohol(obstacle.gameObject)).First();

        oneStripeObstacles = Obstacles.Where(obstacle => obstacle.Width == Obstacle.ObstacleWidth.OneStripe).ToList();
        allStripeObstacles = Obstacles.Where(obstacle => obstacle.Width == Obstacle.ObstacleWidth.AllStripes).ToList();

        // The Frequency setter also records the value Reset returns to, so the initializer sets
        // both.
        obstaclesFreq = new ChangingFrequency
            {
                Frequency = SpeedProperties.Instance.obstaclesFreqFrequence,
                Min = SpeedProperties.Instance.obstaclesFreqMin,
                Max = SpeedProperties.Instance.obstaclesFreqMax,
                ChangeCoefficient = SpeedProperties.Instance.obstaclesFreqChangeCoefficient
            };
        doubleStripeFreq = new ChangingFrequency
            {
                Frequency = SpeedProperties.Instance.doubleStripeFreqFrequence,
                Min = SpeedProperties.Instance.doubleStripeFreqMin,
                Max = SpeedProperties.Instance.doubleStripeFreqMax,
                ChangeCoefficient = SpeedProperties.Instance.doubleStripeFreqChangeCoefficient
            };
    }

    /// <summary>
    /// Runs after Awake has filled obstacles, and registers 100 pooled copies of each Alcohol
    /// prefab and 15 of every other prefab.
    /// </summary>
    private void Start()
    {
        foreach (Obstacle obstacle in obstacles)
        {
            ObjectsPool.Instance.AddPoolElement(new ObjectsPool.PoolElement
                {
                    obj = obstacle.transform,
                    count = obstacle.Type == Obstacle.ObstacleType.Alcohol ? 100 : 15
                });
        }
    }

    /// <summary>
    /// Must run before planning or generating, since it creates requests, generatedObstacles and
    /// noObstaclesParts, and returns both frequencies to their initial values.
    /// </summary>
    public void Restart()
    {
        Powerups = obstacles.Where(obstacle => !GameController.IsSurvival
                                                   ? Obstacle.IsPowerUp(obstacle.gameObject)
                                                   : obstacle.Type == Obstacle.ObstacleType.GoldenStaff ||
                                                     obstacle.Type == Obstacle.ObstacleType.Claw).ToList();
        requests = new List<ObstacleRequest>();
        obstaclesGenerated = 0;
        generatedObstacles = new List<Obstacle>();
        obstaclesLastIndexes = new List<int>();
        noObstaclesParts = new List<int>();
        for (int i = 0; i != obstacles.Count; i++)
        {
            obstaclesLastIndexes.Add(-1);
        }
        obstaclesFreq.Reset();
        doubleStripeFreq.Reset();
    }

    private void Update()
    {
        UpdatedDestroyedObstacles();
    }

    /// <summary>
    /// Converts a delay into parts ahead, at 4 units per part: speed 10 and time 2 give
    /// currentIndex + 5.
    /// </summary>
    public static void AddObstacleRequest(Obstacle.ObstacleType type, object initObject, int currentIndex, float speed,
                                          float time)
    {
        int index = currentIndex + Mathf.RoundToInt(speed*time/4f);
        AddObstacleRequest(type, initObject, index);
    }

    /// <summary>
    /// Queues a request with lane and height 0 and no free lanes.
    /// </summary>
    public static void AddObstacleRequest(Obstacle.ObstacleType type, object initObject, int index)
    {
        Instance.requests.Add(new ObstacleRequest {Type = type, IndexNumber = index, InitObj = initObject});
    }

    /// <summary>
    /// Removes only obstacle-type requests in [startAt, startAt + count), so bottles and powerups
    /// stay. It then frees the matching parts in BuildingsController and blocks the parts for
    /// future PlanObstacles calls.
    /// </summary>
    public static void RemoveObstacleRequests(int startAt, int count)
    {
        List<ObstacleRequest> toRemove = Instance.requests
                                                 .Where(request => Obstacle.IsObstacleType(request.Type) &&
                                                                   request.IndexNumber >= startAt &&
                                                                   request.IndexNumber < startAt + count)
                                                 .ToList();
        foreach (ObstacleRequest request in toRemove)
        {
            Instance.requests.Remove(request);
        }
        BuildingsController.RemoveOccupiedParts(startAt, count);
        for (int i = 0; i != count; i++)
        {
            Instance.noObstaclesParts.Add(i + startAt);
        }
    }

    /// <summary>
    /// Deactivates placed instances that count as obstacles; they stay in generatedObstacles, and
    /// bottles and powerups stay visible.
    /// </summary>
    public static void HideCurrentObstacles()
    {
        foreach (Obstacle obstacle in Instance.generatedObstacles)
        {
            if (Obstacle.IsObstacle(obstacle.gameObject))
            {
                obstacle.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// An instance counts as gone once its parent no longer has a TerrainPart.
    /// </summary>
    private void UpdatedDestroyedObstacles()
    {
        List<Obstacle> destroyed = generatedObstacles
            .Where(obst => obst.transform.parent.GetComponent<TerrainPart>() == null)
            .ToList();
        foreach (Obstacle obstacle in destroyed)
        {
            generatedObstacles.Remove(obstacle);
        }
    }

    /// <summary>
    /// Keeps the highest-index instance of the type seen so far; lastIndex is copied from it at the
    /// start of each following iteration.
    /// </summary>
    private static int GetLastObstacleIndex(Obstacle.ObstacleType type)
    {
        Obstacle last = null;
        int lastIndex = -1;
        foreach (Obstacle obstacle in Instance.generatedObstacles)
        {
            if (last != null)
            {
                lastIndex = last.IndexNumber;
            }
            if (obstacle.Type == type && obstacle.IndexNumber > lastIndex)
            {
                last = obstacle;
            }
        }
        return lastIndex;
    }

    /// <summary>
    /// Linear scan returning every request at that part, of any type, in insertion order.
    /// </summary>
    private static List<ObstacleRequest> GetObstacleRequest(int currIndex)
    {
        var result = new List<ObstacleRequest>();
        for (int i = 0; i != Instance.requests.Count; i++)
        {
            if (Instance.requests[i].IndexNumber != currIndex)
            {
                continue;
            }
            result.Add(Instance.requests[i]);
        }
        return result;
    }

    /// <summary>
    /// Unlike the range overload, this removes requests of every type at the one part.
    /// </summary>
    public static void RemoveObstacleRequests(int currIndex)
    {
        List<ObstacleRequest> toRemove = GetObstacleRequest(currIndex);
        foreach (ObstacleRequest request in toRemove)
        {
            Instance.requests.Remove(request);
        }
    }

    private static bool ObstacleRequested(Obstacle.ObstacleType type)
    {
        return Instance.requests.Any(request => request.Type == type);
    }

    /// <summary>
    /// Drops every request whose part index lies below index.
    /// </summary>
    private static void RemoveOlderRequests(int index)
    {
        List<ObstacleRequest> toRemove = Instance.requests.Where(request => request.IndexNumber < index).ToList();
        foreach (ObstacleRequest request in toRemove)
        {
            Instance.requests.Remove(request);
        }
    }

    /// <summary>
    /// Places every request queued for the parent's part index. Requests stay in the list
    /// afterwards and are only removed through the removal methods.
    /// </summary>
    public static void GenerateObstacle(Transform parent)
    {
        if (!Instance.generationEnabled)
        {
            return;
        }
        int index = parent.GetComponent<TerrainPart>().IndexNumber;
        if (index < Instance.startAtPart)
        {
            return;
        }
        List<ObstacleRequest> partRequests = GetObstacleRequest(index);
        foreach (ObstacleRequest request in partRequests)
        {
            // Powerups are not placed while the runner already has one active.
            if (Obstacle.IsPowerUpType(request.Type) && PersonController.Instance.IsPowerUp())
            {
                continue;
            }
            Obstacle prefab = GetObstacle(request.Type);
            var obstacle = ObjectsPool.Push(prefab.transform).GetComponent<Obstacle>();
            obstacle.transform.parent = parent;
            // Height, lane and free lanes are set before InitObstacle so initialization sees them.
            obstacle.Height = request.Height;
            obstacle.Stripe = request.Stripe;
            obstacle.FreeStripes = request.FreeStripes;
            obstacle.InitObstacle(request.InitObj);
            Instance.generatedObstacles.Add(obstacle);
            Instance.obstaclesGenerated++;
        }
    }

    /// <summary>
    /// One planned placement. Stripe is a lane from -1 to 1 and may be fractional for smoothed
    /// bottles; IndexNumber is an absolute terrain part.
    /// </summary>
    public class ObstacleRequest
    {
        public ObstacleRequest()
        {
        }

        /// <summary>
        /// FreeStripes is not copied and stays null on the copy.
        /// </summary>
        public ObstacleRequest(ObstacleRequest request)
        {
            Type = request.Type;
            IndexNumber = request.IndexNumber;
            InitObj = request.InitObj;
            Stripe = request.Stripe;
            Height = request.Height;
        }

        public Obstacle.ObstacleType Type { get; set; }
        public int IndexNumber { get; set; }
        public object InitObj { get; set; }
        public float Stripe { get; set; }
        public float Height { get; set; }
        public List<int> FreeStripes { get; set; }

        /// <summary>
        /// Generating obstacle properties
        /// </summary>
        public void Init()
        {
            // Only the arc types get free lanes; Arc picks one at random, and every other type
            // keeps FreeStripes unchanged.
            switch (Type)
            {
                case Obstacle.ObstacleType.Arc:
                    FreeStripes = new List<int> {Random.Range(-1, 2)};
                    break;
                case Obstacle.ObstacleType.ArcMiddle:
                    FreeStripes = new List<int> {0};
                    break;
                case Obstacle.ObstacleType.ArcLeft:
                    FreeStripes = new List<int> {-1};
                    break;
                case Obstacle.ObstacleType.ArcRight:
                    FreeStripes = new List<int> {1};
                    break;
            }
        }

        public override string ToString()
        {
            return string.Format("ObstacleRequest. Type: {0}. Index: {1}. Stripe: {2}. Height: {3}. InitObj: {4}.", Type,
                                 IndexNumber, Stripe, Height, InitObj);
        }
    }

    /// <summary>
    /// A value that drifts by a constant factor per step and is clamped to [Min, Max].
    /// </summary>
    public class ChangingFrequency
    {
        private float frequency;
        private float initialFrequency;

        public float Min { private get; set; }
        public float Max { private get; set; }
        public float ChangeCoefficient { private get; set; }

        public void Change()
        {
            // Example: 0.1 with coefficient 1.1 and Max 0.15 goes 0.11, 0.121, 0.1331, 0.14641,
            // then is clamped to 0.15.
            frequency *= ChangeCoefficient;
            if (frequency > Max)
            {
                frequency = Max;
            }
            if (frequency < Min)
            {
                frequency = Min;
            }
        }

        public float Frequency
        {
            get { return frequency; }
            set
            {
                frequency = value;
                initialFrequency = frequency;
            }
        }

        public int Period
        {
            // Parts between events, rounded up: a frequency of 0.3 gives 4.
            get { return Mathf.CeilToInt(1/Frequency); }
        }

        /// <summary>
        /// Returns to the value last assigned through Frequency, undoing every Change.
        /// </summary>
        public void Reset()
        {
            frequency = initialFrequency;
        }
    }

    /// <summary>
    /// StripeSet tells the planners that Stripe is a required free lane; when false, Stripe is left
    /// at 0 and ignored.
    /// </summary>
    private class AlcoholBottleInfo
    {
        public float Height { get; set; }
        public int Stripe { get; set; }
        public bool StripeSet { get; set; }
    }
}
