using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Follows a rigidbody behind and to the right of its root, easing distance, facing and position
/// each physics step, and lets the mouse Y axis tilt the view within the clamp.
/// </summary>
public class CameraFollowChar : MonoBehaviour {

	public Rigidbody target;							//Цель за котороый камера должна следить
	public static CameraFollowChar inst;
	private Transform _rootTrans;						//Ссылка на трансформ
	private const float _minDistance = 0.6f;			//Минимальная дистанция
	private const float _maxDistance = 2f;				//Максимальная дистанция
	private const float _maxXangle = 50f;				//Максимальный поворот по оси Х
	private const float _minXangle = -50f;				//Минимальный поворот по оси Х
	private float _curXangle;							//Текущий поворот по оси Х
	private float _defXangle;							//Изначальный 
	private const string mouseY = "Mouse Y";			//Строка получение оси Y мыши.
	private float _distance = 1f;						//Текущая дистанция от камеры
	private float _lastFOV = 60.0f;							//Последний фов
	public float sentyvityAotuLookatManCharacter = 0.1f;

	void Awake() {
		inst = this;
		if(target) {
			_rootTrans = target.transform.root;				//Получаем рут трансформ
		}
		_defXangle = transform.eulerAngles.x;					//Получаем изначальный угол по оси Х
		_curXangle = transform.eulerAngles.x;					//Получаем текущий угол по оси Х
		// The field of view is cached here so that re-enabling this component after the car camera
		// restores the same value.
		_lastFOV = GetComponentInChildren<Camera>().fieldOfView;
	}

	void OnEnable() {
		if(_lastFOV > 0.0f) {
			GetComponentInChildren<Camera>().fieldOfView = _lastFOV;
		}
	}

	void FixedUpdate () {
		// With no live target, the else branch picks a new one from the enabled player controller.
		if (target && target.gameObject.activeSelf) {
			if (TargetImage.IsAimModeOn) {
				// камера стремиться стать максимально близко к цели
				_distance += (_minDistance - _distance) * Time.fixedDeltaTime;
			} else {
				// камера стремиться стать максимально удаленной до максимальной дистанции
				_distance += (_maxDistance - _distance) * Time.fixedDeltaTime;
			}

			// выравнивание вращения камеры по вращению персонажа с задержкой
			transform.forward = Vector3.Lerp (transform.forward, _rootTrans.transform.forward, Time.fixedDeltaTime * (10f));

			// ставим камеру в нужную точку с некоторой задержкой. пусть будет своего рода инертности, для эффекта. это простая интерполяция между текущей точкий камеры до самой цели.
			transform.position = Vector3.Lerp (transform.position, target.position - _rootTrans.transform.forward * _distance + Vector3.up * 0.5f + _rootTrans.transform.right * 0.5f, Time.fixedDeltaTime * (10f));

			//при слежении за целью персонажем, камера изначально устанавливается позади и смотрит вперед, при вращении мыши ее положение изменяется
			transform.LookAt(target.position + _rootTrans.transform.forward * 5.0f);



		} else {
			foreach (GTAThirdPersonUserControl userControl in FindObjectsOfType<GTAThirdPersonUserControl>()) {
				if (userControl != null && userControl.enabled) {
					// Index 1 skips the controller's own rigidbody (the first found, on the root)
					// and takes the first child body; with only one body the old target is kept.
					if (userControl.transform.GetComponentsInChildren<Rigidbody> ().Length > 1) {
						target = userControl.transform.GetComponentsInChildren<Rigidbody> () [1];
					}
					if (target) {
						_rootTrans = target.transform.root;
					}
				}
			}
		}

		// Теперь осталось добавить вращение камеры с помощью мыши. 
		// Мы как бы устанавливаем начальный угол смотрения камеры вниз/вверх - делаем это в Awake - назовем this._defXangle и увличиваем или уменьшаем этот угол в зависимости
		// от значения оси Y мыши, получаемого в каждом кадре. Результат при этом ограничивается в пределах -50..+50 градусов

		_curXangle -= CrossPlatformInputManager.GetAxis(mouseY) * 1.2f;
		// The clamp is relative to the starting pitch, so a start of 10 degrees allows -40..60.
		_curXangle = Mathf.Clamp(_curXangle, _minXangle + _defXangle, _maxXangle + _defXangle);
		// этот выбранный угол устанавливаем только по оси X - transform.eulerAngles.x
		transform.eulerAngles = new Vector3(_curXangle, transform.eulerAngles.y, transform.eulerAngles.z);
	}

	/// <summary>
	/// Target must not be null here, unlike in Awake, since its root is read unconditionally.
	/// </summary>
	public void SetTarget(Rigidbody target) {
		this.target = target;
		_rootTrans = target.transform.root;
	}
}
