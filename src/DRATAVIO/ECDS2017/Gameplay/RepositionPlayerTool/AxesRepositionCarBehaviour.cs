using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using System.Linq;
using UnityEngine;
using DRATAVIO.ECDS2017;
using DRATAVIO.ECDS2017.Analytics;

namespace DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool
{
	/// <summary>
	/// While the car drives, keeps the two latest grounded, near-level positions. Respawn uses the
	/// older one, slot [1].
	/// </summary>
	public class AxesRepositionCarBehaviour : MonoBehaviour
	{
		public RCC_CarControllerV3 carController;
		private float timeToNextCheck;
		private float coolDownTimeLeft;
		private bool reSpawnEnabled;

		public float minVelocityToRecordPoints = 3;
		public float minVelocityToRespawn = 0.5f;
		public float checkTime = 0.5f;
		public float coolDownTime = 3f;
		/// <summary>
		/// Slot [0] is the newest point and slot [1] the previous one. Two valid recordings are
		/// needed before respawn can be enabled.
		/// </summary>
		public ReSpawnPoint[] respawnPoints = new ReSpawnPoint[2];

		public static event ReSpawnEnabled OnResSpawnEnabled;

		//Your Current Players rigidBody
		private Rigidbody _CarRigid;
		//The car loader that spawned this car
		public CarLoader _CarLoader;

		/// <summary>
		/// A ForceReSpawn within 20 seconds of the previous one uses the zone spawn location
		/// instead of slot [1]. Starting at -1, calls before Time.time reaches 19 also take that
		/// path.
		/// </summary>
		private float timeSinceLastForcedRespawn = -1;
		private float cooldownForcedRespawn = 20f;

		private SpawnLocationBehaviour _ActualSpawnLocation;
		private bool coolDownComplete = true;
		private float maxAllowedAngle = 30f;

		void Start()
		{
			timeToNextCheck = checkTime;
			coolDownTimeLeft = coolDownTime;
			_CarRigid = GetComponent<Rigidbody>();
		}

		private void OnEnable()
		{
			SetZoneOnSlot.OnZoneChangeEvent.AddListener(ResetPoints);
		}

		private void OnDisable()
		{
			SetZoneOnSlot.OnZoneChangeEvent.RemoveListener(ResetPoints);
		}

		// Update is called once per frame
		void Update()
		{
			// Mientras el coche se esté moviendo (velocidad superior a la deseada), cada defined time se comprueba si las
			// ruedas tocan suelo todas las ruedas.
			timeToNextCheck -= Time.deltaTime;

			// Espera hasta que el tiempo de cooldown entre respawns sea completado
			if (!coolDownComplete)
			{
				coolDownTimeLeft -= Time.deltaTime;
				if (coolDownTimeLeft <= 0)
				{
					coolDownComplete = true;
					coolDownTimeLeft = coolDownTime;
				}
			}

			// Se comprueba cada cierto tiempo si el coche está sobre el suelo.
			if (timeToNextCheck <= 0)
			{

				// Points are recorded at most once per checkTime and only above
				// minVelocityToRecordPoints. Each such check also disables respawn.
				if (carController.speed > minVelocityToRecordPoints)
				{
					// Control de puntos de respawn. Se almacenan los 2 últimos puntos válidos de respawn.
					// Un punto se guarda si, y sólo si, todas las ruedas del coche están en el suelo.
					if (AllWheelsGrounded(carController) && CarRotationIsValid())
					{
						// La primera vez que se guarda un punto válido de respawn, se almacena en el primer hueco.
						if (!respawnPoints[0].validPoint && !respawnPoints[1].validPoint)
						{
							respawnPoints[0].spawnPoint = transform.position;
							respawnPoints[0].rotation = transform.rotation;
							respawnPoints[0].validPoint = true;
						}
						// Si se ha guardado un primer punto válido, el segundo punto válido se almacena en el segundo hueco, desplazando el primero a la posición 1. Se vuelve a desplazar el punto actual a la posición 0 si volvemos a tocar suelo.
						else if (respawnPoints[0].validPoint && !respawnPoints[1].validPoint)
						{
							// Fields are copied one by one, so the slots stay separate objects.
							respawnPoints[1].spawnPoint = respawnPoints[0].spawnPoint;
							respawnPoints[1].rotation = respawnPoints[0].rotation;
							respawnPoints[1].validPoint = respawnPoints[0].validPoint;

							respawnPoints[0].spawnPoint = transform.position;
							respawnPoints[0].rotation = transform.rotation;
							respawnPoints[0].validPoint = true;
						}
						// Desplaza ambos puntos guardados. El primero (el más antiguo) se pierde, se desplaza el segundo al primero y se almacena el punto actual como último punto válido.
						else if (respawnPoints[0].validPoint && respawnPoints[1].validPoint)
						{
							respawnPoints[1].spawnPoint = respawnPoints[0].spawnPoint;
							respawnPoints[1].rotation = respawnPoints[0].rotation;
							respawnPoints[1].validPoint = respawnPoints[0].validPoint;

							respawnPoints[0].spawnPoint = transform.position;
							respawnPoints[0].rotation = transform.rotation;
							respawnPoints[0].validPoint = true;
						}
						else
						{
							Debug.LogError("CASO NO CONTEMPLADO - ALGO HA SALIDO TERRIBLEMENTE MAL");
						}
					}

					reSpawnEnabled = false;
					if (OnResSpawnEnabled != null)
					{
						OnResSpawnEnabled(reSpawnEnabled);
					}
				}

				timeToNextCheck = checkTime;
			}
		}

		internal void SetCarLoader(CarLoader carLoader)
		{
			_CarLoader = carLoader;
		}

		private bool CarRotationIsValid()
		{
			Vector3 eulerAngles = transform.localEulerAngles;

			if (IsAngleTooSteep(eulerAngles.x) || IsAngleTooSteep(eulerAngles.z))
				return false;
			else
				return true;
		}

		/// <summary>
		/// A tilt counts as too steep when 30 &lt; |angle| % 180 &lt; 150. For example, 40 is too
		/// steep, while 350 (mod 170) and 180 (mod 0) pass.
		/// </summary>
		private bool IsAngleTooSteep(float angle)
		{
			float mod = Mathf.Abs(angle) % 180f;

			if (maxAllowedAngle < mod && mod < (180f - maxAllowedAngle))
				return true;
			else
				return false;
		}

		/// <summary>
		/// The event is raised on every LateUpdate, not only when the state changes.
		/// </summary>
		private void LateUpdate()
		{
			// Si la velocidad es menor de los límites establecidos, habilita el respawn
			if (carController.speed < minVelocityToRespawn)
			{
				if (respawnPoints[1].validPoint && coolDownComplete)
				{
					reSpawnEnabled = true;
					if (OnResSpawnEnabled != null)
					{
						OnResSpawnEnabled(reSpawnEnabled);
					}
				}
			}
			else
			{
				reSpawnEnabled = false;
				if (OnResSpawnEnabled != null)
				{
					OnResSpawnEnabled(reSpawnEnabled);
				}
			}

		}

		/// <summary>
		/// Simulate player repositioning
		/// </summary>
		public void ReSpawn()
		{
			// Starts the cooldown that Update counts down from coolDownTime.
			if (reSpawnEnabled && respawnPoints[1].validPoint)
			{
				RepositionCar(respawnPoints[1]);
				reSpawnEnabled = false;
				coolDownComplete = false;
				if (OnResSpawnEnabled != null)
				{
					OnResSpawnEnabled(reSpawnEnabled);
				}
			}
		}

		/// <summary>
		/// The fallback path moves the car only if slot [1] is valid. The zone path needs
		/// _ActualSpawnLocation to have been set by ResetPoints.
		/// </summary>
		public void ForceReSpawn()
		{
			//debouncing if statement, this is to avoid a user clicking stuck button and game looping infinitely
			if (timeSinceLastForcedRespawn + cooldownForcedRespawn > Time.time)
			{
				ReSpawnPoint respawnPoint = new ReSpawnPoint()
				{
					spawnPoint = _ActualSpawnLocation.transform.position,
					rotation = _ActualSpawnLocation.transform.rotation,
					validPoint = true,
				};
				_ActualSpawnLocation.LevelLoader.LoadNextLevel();
				RepositionCar(respawnPoint);
			}
			else
			{
				RepositionCar(respawnPoints[1]);
			}
			timeSinceLastForcedRespawn = Time.time;
		}

		/// <summary>
		/// Repositions the player based on a respawnpoint
		/// </summary>
		/// <param name="reSpawnPoint">Respawnpoint.</param>
		private void RepositionCar(ReSpawnPoint reSpawnPoint)
		{
			// Fetched here as well, in case this runs before Start.
			if (_CarRigid == null)
			{
				_CarRigid = GetComponent<Rigidbody>();
			}

			// An invalid point leaves the car where it is.
			if (reSpawnPoint.validPoint)
			{
				transform.position = reSpawnPoint.spawnPoint;
				transform.rotation = reSpawnPoint.rotation;
				//Stops Velocity
				_CarRigid.velocity = Vector3.zero;

			}
		}

		/// <summary>
		/// Repositions the car at the given position and rotation, resetting the saved respawn points
		/// </summary>
		/// <param name="_position">Position.</param>
		/// <param name="_rotation">Rotation.</param>
		public void ForceRepositionCar(Vector3 _position, Quaternion _rotation,ZoneType _zoneType = ZoneType.INVALID)
		{
			if (_CarRigid == null)
			{
				_CarRigid = GetComponent<Rigidbody>();
			}

			// Points are cleared first. The spawn location changes only when a location matches
			// the zone, otherwise the previous one is reloaded, or none if it is still null.
			ResetPoints(_zoneType);
			if(_ActualSpawnLocation != null)
				_ActualSpawnLocation.LevelLoader.LoadNextLevel();

			transform.position = _position;
			transform.rotation = _rotation;

			_CarRigid.velocity = Vector3.zero;
		}

		/// <summary>
		/// Zeroes pitch and roll but keeps yaw, then lifts the car 3 units along its local up axis.
		/// After levelling, that axis is world up.
		/// </summary>
		public void ECDS1_ReSpawn()
		{
			Vector3 eulerAngles = transform.rotation.eulerAngles;
			eulerAngles.x = 0;
			eulerAngles.z = 0;
			transform.eulerAngles = eulerAngles;
			transform.Translate(0, 3, 0);
		}

		// Borra los puntos de recolocación guardados al cambiar de escena o recolocar el coche.
		public  void ResetPoints(ZoneType zoneType = ZoneType.INVALID)
		{
			reSpawnEnabled = false;
			coolDownComplete = true;
			timeToNextCheck = checkTime;
			coolDownTimeLeft = coolDownTime;

			for (int i = 0; i < respawnPoints.Length; i++)
			{
				respawnPoints[i].validPoint = false;
			}

			// _CarLoader must be set through SetCarLoader before this runs, including calls from
			// the zone-change event. An unmatched zone keeps the previous location.
			SpawnLocationBehaviour spawnLocation = _CarLoader.SpawnLocations.FirstOrDefault(_location => _location.SpawnLocation.ZoneId == zoneType);
			if (spawnLocation != null)
				_ActualSpawnLocation = spawnLocation;
		}

		// Devuelve cierto si todas las ruedas del coche están en el suelo
		private bool AllWheelsGrounded(RCC_CarControllerV3 controller)
		{
			// At least four grounded wheels.
			if (controller.groundedWheels > 3)
				return true;
			else
				return false;
		}
	}

	/// <summary>
	/// A class, so assigning one slot to another would share one point. The shift code copies
	/// fields instead.
	/// </summary>
	[System.Serializable]
	public class ReSpawnPoint
	{
		public bool validPoint;
		public Vector3 spawnPoint;
		public Quaternion rotation;
	}
}
