/*
 * Keeps ambient traffic around the player. At Start it gathers spawn points from three container
 * transforms; moving cars, parked cars and pedestrians then spawn on them. Four endless coroutines
 * share this state: one re-sorts the point lists by distance to the player, one spawns at most one
 * object of each kind per tick, one forgets recently used points, and one destroys cars beyond
 * destroyDistance. The spawn searches rely on the sorted order and stop at the first point past
 * their maximum distance. Pedestrians are counted by the children of their parent object, and the
 * distance check never removes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Controllers;

namespace Managers
{
    public class TrafficManager : MonoBehaviour
    {
        private static TrafficManager instance;
        /// <summary>
        /// Found by a scene search on first use and cached after that.
        /// </summary>
        public static TrafficManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<TrafficManager>();
                }

                return instance;
            }
        }

        [SerializeField]private Transform parkPlacesContainer;
        [SerializeField]private Transform waypointsContainer;
        [SerializeField]private Transform humanWaypointsContainer;
        [SerializeField]private GameObject[] carPrefabs;
        [SerializeField]private GameObject[] humanPrefabs;
        private Transform playerTransform;
        private Transform carsParentTransform;
        private Transform humansParentTransform;

        /// <summary>
        /// The caps are checked once per spawn tick, and each tick adds at most one moving car, one
        /// parked car and one human.
        /// </summary>
        [SerializeField]private int maxMovingCars = 20;
        [SerializeField]private int maxParkedCars = 20;
        [SerializeField]private int maxHumans = 20;

        /// <summary>
        /// A point qualifies only when its distance to the player is above the min and not above
        /// the max, so min must be below max for anything to spawn.
        /// </summary>
        [SerializeField]private float spawnDistanceMin = 200;
        [SerializeField]private float spawnDistanceMax = 200;
        [SerializeField]private float spawnHumanDistanceMin = 100;
        [SerializeField]private float spawnHumanDistanceMax = 200;
        /// <summary>
        /// Cars farther than this from the player are destroyed. GetNextHumanWaypoint also builds
        /// its search radius from this value.
        /// </summary>
        [SerializeField]private float destroyDistance = 500;

        [Header("Debug")]
        [SerializeField]private float sortDelay = 3;
        [SerializeField]private float spawnDelay = 1;
        [SerializeField]private float clearRecentlyListDelay = 5;
        [SerializeField]private float checkDistanceDelay = 3;

        /// <summary>
        /// SortCoroutine keeps these lists ordered nearest-first, and the spawn loops depend on
        /// that order to end early.
        /// </summary>
        private readonly List<Transform> parkPlaces = new List<Transform>();
        private readonly List<Waypoint> waypoints = new List<Waypoint>();
        private readonly List<Transform> humanWaypoints = new List<Transform>();
        private readonly List<CarController> cars = new List<CarController>();
        private readonly List<CarController> carsParked = new List<CarController>();
        /// <summary>
        /// Points used for a spawn are skipped until the next clear, which comes every
        /// clearRecentlyListDelay seconds.
        /// </summary>
        private readonly List<Waypoint> recentlySpawnedWaypoints = new List<Waypoint>();
        private readonly List<Transform> recentlyHumanWaypoints = new List<Transform>();

        void Start()
        {
            // An object tagged Player must exist when Start runs, because its transform is the
            // reference point for every distance check.
            playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
            // Spawned cars and humans are parented under these two new objects, and the human cap
            // is checked against the second one's child count.
            carsParentTransform = new GameObject("CarsTraffic").transform;
            carsParentTransform.SetParent(transform);
            humansParentTransform = new GameObject("HumansTraffic").transform;
            humansParentTransform.SetParent(transform);

            for (int i = 0; i < parkPlacesContainer.childCount; i++)
            {
                parkPlaces.Add(parkPlacesContainer.GetChild(i));
            }

            for (int i = 0; i < waypointsContainer.childCount; i++)
            {
                // Each child is expected to carry a Waypoint; GetComponent on a child without one
                // adds null to the list.
                waypoints.Add(waypointsContainer.GetChild(i).GetComponent<Waypoint>());
            }

            for (int i = 0; i < humanWaypointsContainer.childCount; i++)
            {
                humanWaypoints.Add(humanWaypointsContainer.GetChild(i));
            }

            // All four loops run for as long as this component is active.
            StartCoroutine(SortCoroutine());
            StartCoroutine(SpawnCoroutine());
            StartCoroutine(ClearRecentlySpawnWaypointsListCoroutine());
            StartCoroutine(RemoveFarObjectsCoroutine());
        }

        IEnumerator SortCoroutine()
        {
            while (true)
            {
                // The order comes from the player's position at sort time. Example: with points at
                // 50, 150 and 250 units and a max of 200, a spawn search checks 50 and 150 and
                // then returns at 250.
                waypoints.Sort(new WaypointsDistanceComparer(playerTransform.position));
                parkPlaces.Sort(new DistanceComparer(playerTransform.position));
                humanWaypoints.Sort(new DistanceComparer(playerTransform.position));

                yield return new WaitForSeconds(sortDelay);
            }
        }

        IEnumerator SpawnCoroutine()
        {
            while (true)
            {
                // With spawnDelay at 1, the caps fill by at most one object of each kind per
                // second.
                if (cars.Count < maxMovingCars)
                {
                    SpawnMovingCar();
                }

                if (carsParked.Count < maxParkedCars)
                {
                    SpawnParkedCar();
                }

                if (humansParentTransform.childCount < maxHumans)
                {
                    SpawnHuman();
                }

                yield return new WaitForSeconds(spawnDelay);
            }
        }

        IEnumerator ClearRecentlySpawnWaypointsListCoroutine()
        {
            while (true)
            {
                // The wait comes before the clear, so a point is blocked for anything up to
                // clearRecentlyListDelay seconds, depending on when it was used.
                yield return new WaitForSeconds(clearRecentlyListDelay);
                recentlySpawnedWaypoints.Clear();
                recentlyHumanWaypoints.Clear();
            }
        }

        IEnumerator RemoveFarObjectsCoroutine()
        {
            while (true)
            {
                // The loop runs backwards so that RemoveAt does not shift elements that are still
                // to be visited.
                for (int i = cars.Count - 1; i >= 0; i--)
                {
                    var distance = cars[i].transform.position - playerTransform.position;
                    // Squared lengths are compared to avoid a square root; with destroyDistance at
                    // 500 the threshold is 250000.
                    if (distance.sqrMagnitude > destroyDistance * destroyDistance)
                    {
                        Destroy(cars[i].gameObject);
                        cars.RemoveAt(i);
                    }
                }
                for (int i = carsParked.Count - 1; i >= 0; i--)
                {
                    var distance = carsParked[i].transform.position - playerTransform.position;
                    if (distance.sqrMagnitude > destroyDistance * destroyDistance)
                    {
                        Destroy(carsParked[i].gameObject);
                        carsParked.RemoveAt(i);
                    }
                }

                yield return new WaitForSeconds(checkDistanceDelay);
            }
        }

        /// <summary>
        /// Picks a random human waypoint ahead of pos along dir, where the dot product must be
        /// positive, so points behind or exactly to the side are left out. The bounds apply to
        /// squared distance: above 10 (about 3.16 units) and below 2 × destroyDistance², which is
        /// about 707 units when destroyDistance is 500. Returns null when no point qualifies.
        /// </summary>
        public Transform GetNextHumanWaypoint(Vector3 pos, Vector3 dir)
        {
            List<Transform> newList = new List<Transform>();
            for (int i = 0; i < humanWaypoints.Count; i++)
            {
                // Находим дистанцию
                float distance = Vector3.SqrMagnitude(pos - humanWaypoints[i].transform.position);
                // Проверяем попадает ли в диапазон
                if (distance > 10 && distance < 2 * destroyDistance * destroyDistance
                    && Vector3.Dot(dir, humanWaypoints[i].transform.position - pos) > 0)
                    { // Если попадает, то добавляем в список
                        newList.Add(humanWaypoints[i]);
                    }
            }
            if (newList.Count < 1)
                return null;
            // The integer Random.Range excludes its upper bound, so any index in the candidate
            // list can come out.
            return newList[Random.Range(0, newList.Count)];
        }

        private void SpawnMovingCar()
        {
            // Walks the waypoints nearest-first. Points that were used recently or are crowded are
            // skipped, points nearer than spawnDistanceMin fall through to the next one, and the
            // first point beyond spawnDistanceMax ends the search.
            for (int i = 0; i < waypoints.Count; i++)
            {
                if (recentlySpawnedWaypoints.Contains(waypoints[i]))
                    continue;

                var distance = waypoints[i].transform.position - playerTransform.position;
                if (distance.sqrMagnitude > spawnDistanceMax * spawnDistanceMax)
                {
                    // Because the list is sorted nearest-first, every later point is at least this
                    // far away. That holds as of the last sort, which can trail the player's
                    // movement by up to sortDelay seconds.
                    return;
                }

				//Находим обьекты в радиусе 30 
				var collidersArr=Physics.OverlapSphere(waypoints[i].transform.position,30, LayerMask.GetMask("Car", "Human"));
                //Если их не 0 (есть какие то cолайдеры с теми слоями) то данная точка не подходит и мы продолжаем поиск заного
				if (collidersArr.Length > 0)
					continue;

				// Example: with a min of 100 and a max of 200, a clear point at 150 units gets a
				// car, and one at 80 is passed over.
				if (distance.sqrMagnitude > spawnDistanceMin * spawnDistanceMin)
                {
                    var car = Instantiate(carPrefabs[Random.Range(0, carPrefabs.Length)], waypoints[i].transform.position + Vector3.up, Quaternion.identity);
                    car.transform.SetParent(carsParentTransform);
                    // The car turns toward a random neighbour of its waypoint, and its AI starts
                    // driving toward that same neighbour.
                    var neighbor = waypoints[i].GetRandomNeighbor();
                    car.transform.LookAt(neighbor.transform);
                    var carController = car.GetComponent<CarController>();
                    carController.EnableAi(true, neighbor);
                    // Marking the waypoint stops the next ticks from choosing it again until the
                    // recent list is cleared.
                    recentlySpawnedWaypoints.Add(waypoints[i]);
                    cars.Add(carController);
                    return;
                }
            }
        }

        /// <summary>
        /// Uses the same nearest-first search as SpawnMovingCar, but it checks a 15-unit radius for
        /// clearance, keeps no recently used list, and switches AI off on the new car.
        /// </summary>
        private void SpawnParkedCar()
        {
            for (int i = 0; i < parkPlaces.Count; i++)
            {
                var distance = parkPlaces[i].transform.position - playerTransform.position;
                if (distance.sqrMagnitude > spawnDistanceMax * spawnDistanceMax)
                {
                    return;
                }

                // проверяем свободно ли место или нет
				//Находим обьекты в радиусе 15
				var collidersArr=Physics.OverlapSphere(parkPlaces[i].transform.position,15, LayerMask.GetMask("Car", "Human"));
				//Если их не 0 (есть какие то cолайдеры с теми слоями) то данная точка не подходит и мы продолжаем поиск заного
                if (collidersArr.Length > 0)
					continue;

				if (distance.sqrMagnitude > spawnDistanceMin * spawnDistanceMin)
                {
                    var car = Instantiate(carPrefabs[Random.Range(0, carPrefabs.Length)], parkPlaces[i].transform.position + Vector3.up, Quaternion.identity);
                    car.transform.SetParent(carsParentTransform);
                    var carController = car.GetComponent<CarController>();
                    carController.EnableAi(false, null);
                    carsParked.Add(carController);
                    return;
                }
            }
        }

        //Метод спавна человека на определенный путевой точке. 
        private void SpawnHuman()
        {
            // Uses the same search pattern for pedestrians, with a 10-unit clearance check and its
            // own distance ring and recent list. The new human gets a random rotation about the
            // vertical axis and is stored in no list.
            for (int i = 0; i < humanWaypoints.Count; i++) // Проход по всем точкам
            {
                if (recentlyHumanWaypoints.Contains(humanWaypoints[i]))//Проверка, не создавался ли кто то на этом пути недавно
                    continue; //если да, то выходим из проверки этой точки
              
                var distance = humanWaypoints[i].transform.position - playerTransform.position;
                if (distance.sqrMagnitude > spawnHumanDistanceMax * spawnHumanDistanceMax) // Чтобы не спавнился за пределом видимости
                {
                    return;
                }

               // Простейшая проверка, есть ли кто то рядом
                var collidersArr = Physics.OverlapSphere(humanWaypoints[i].transform.position, 10, LayerMask.GetMask("Car", "Human"));
                //Если их не 0 (есть какие то cолайдеры с теми слоями) то данная точка не подходит и мы продолжаем поиск заного
                if (collidersArr.Length > 0)
                    continue;

                if (distance.sqrMagnitude > spawnHumanDistanceMin * spawnHumanDistanceMin) // То же для нижней границы расстояния до спавна
                {
                    var human = Instantiate(humanPrefabs[Random.Range(0, humanPrefabs.Length)], humanWaypoints[i].transform.position + Vector3.up, Quaternion.Euler(0, Random.Range(0.0f, 360.0f), 0));
                    human.transform.SetParent(humansParentTransform);
                    recentlyHumanWaypoints.Add(humanWaypoints[i]);
                    return; //Выходим из спавна
                }
            }
        }

        /// <summary>
        /// Creates a random human prefab at the given pose without parenting it under
        /// HumansTraffic, so it does not count toward maxHumans.
        /// </summary>
        public void SpawnDeadHuman(Vector3 position, Quaternion rotation)
        {
            Instantiate(humanPrefabs[Random.Range(0, humanPrefabs.Length)], position, rotation);
        }

        /// <summary>
        /// Returns true only while the car is in the moving list; a car that was moved to parked or
        /// destroyed for distance returns false.
        /// </summary>
        public bool IsHumanInCar(CarController car)
        {
            return cars.Contains(car);
        }

        /// <summary>
        /// Moves a car from the moving list to the parked list. The Contains check prevents a
        /// duplicate entry, and a car that was not in the moving list is still added as parked.
        /// </summary>
        public void MakeCarParked(CarController car)
        {
            cars.Remove(car);
            if (!carsParked.Contains(car))
            {
                carsParked.Add(car);
            }
        }

    }

}
