using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Скрипт для брони на единицах техники
/// </summary>
public class ArmorBeh : MonoBehaviour
{
	public enum enArmorType
	{
		normal = 0, body = 1
	}
	/// <summary>
	/// тип брони
	/// </summary>
	public enArmorType ArmorType;
	/// <summary>
	/// броня с тремя состояниями
	/// </summary>
	public GameObject[] Armor;
	/// <summary>
	/// текущая прочность
	/// </summary>
	public float CurHp;
	/// <summary>
	/// максимальная прочность
	/// </summary>
	public float MaxHp;
	/// <summary>
	/// партиклы попадания
	/// </summary>
	public GameObject ChangeParticles; 
	/// <summary>
	/// партиклы попадания для низкого качества графики
	/// </summary>
	public GameObject ChangeParticlesLow;
	/// <summary>
	/// корпус в состоянии разрушения
	/// </summary>
	public GameObject DestroyPart;
	/// <summary>
	/// партиклы разлетающихся осколков
	/// </summary>
	public GameObject DestroyParts;
	/// <summary>
	/// партиклы разлетающихся осколков для низкого качества графики
	/// </summary>
	public GameObject DestroyPartsLow;

	private float maxQ;
	private float medQ;
	/// <summary>
	/// партиклы для корпуса
	/// </summary>
	public ParticleSystem[] BodyParticles;
	/// <summary>
	/// для робота всегда есть ссылка на контроллер бота
	/// </summary>
	public BotControl BotController;
	/// <summary>
	/// для горящего корпуса
	/// </summary>
	public float maxFireTime;
	public float curFireTime;
	public bool StartFire;

	private int counter;
	private float stopper;
	/// <summary>
	/// это ссылка на игрока для игрока
	/// </summary>
	public bool Player;
	/// <summary>
	/// ссылка для роботов
	/// </summary>
	public bool MiniBot;
	/// <summary>
	/// ссылка на hp bar
	/// </summary>
	public GameObject EnemyBar;
	private Slider enemySlider;

	private float distanceToPlayer;
	Transform player;
	Vector3 newScaleSlider;
	//для игрока
	/// <summary>
	/// слайдер
	/// </summary>
	public Slider PlayerHealth;
	/// <summary>
	/// иконки состояния брони
	/// </summary>
	public GameObject[] ArmorStateIcon;//иконка, предупреждающая, что броня в тяжелом состоянии
	public Image SliderImage;//слайдер состояния брони будет менять свой цвет (зелёный, жёлтый, красный). Здесь храниться картинка-слайдер
	public Color32 GreenColor;
	public Color32 YellowColor;
	public Color32 RedColor;

	private void Start()
	{
		CurHp = MaxHp;
		// Thresholds are fixed once here from MaxHp: 70% and 40%. With MaxHp 200, maxQ is 140 and
		// medQ is 80.
		maxQ = MaxHp / 100 * 70;//граница между высоким и средним качеством
		medQ = MaxHp / 100 * 40;//граница между средним и низким

		if (ArmorType == enArmorType.normal)
		{
			// A non-empty Armor array must hold at least three entries, one per damage state.
			if (Armor.Length > 0) {
				Armor[0].SetActive(true);
				Armor[1].SetActive(false);
				Armor[2].SetActive(false);			
			}

		}
		else if (ArmorType == enArmorType.body)
		{
			// Only enemy vehicles get a floating bar, so enemySlider is non-null only when player
			// is also assigned below.
			if (!Player && !MiniBot) {				
				GameObject heb = Instantiate(EnemyBar, transform.position, Quaternion.identity);
				heb.transform.parent = GameObject.FindGameObjectWithTag ("MainCanvas").transform;
				enemySlider = heb.GetComponent<Slider>();
			}
			BodyParticles[0].gameObject.SetActive(false);
			BodyParticles[1].gameObject.SetActive(false);
			BodyParticles[2].gameObject.SetActive(false);
		}
		if (!MiniBot && !Player) {
			player = GameObject.FindGameObjectWithTag ("Player").transform;
			// Runs at once, then every 0.3 s, so distanceToPlayer and the bar scale lag by up to
			// 0.3 s.
			InvokeRepeating ("CheckDistance", 0, 0.3f);
		}
	}
	Vector3 dirVector = Vector3.zero;
	//проверяем дистанцию до игрока каждые 0.3 секунды
	void CheckDistance()
	{
		if (player != null) {
			distanceToPlayer = Vector3.Distance (transform.position, player.position);
			float newScale;
			if (distanceToPlayer < 10) {
				//scale = 1
				newScale = 1;
			} else {
				//distanceToPlayer = 20 -> scale = 0.1;
				//distanceToPlayer = 10 -> scale = 0.2;
				newScale = 2 / distanceToPlayer;
			}
			newScaleSlider = new Vector3 (newScale, newScale, newScale);
			dirVector = transform.rotation.eulerAngles - player.rotation.eulerAngles;
		}
	}

	private void Update()
	{
		if (enemySlider != null && Camera.main != null) {
			Vector3 forward = transform.forward;
			Vector3 toOther = player.position - transform.position;
			// The bar hides while paused, when the target lies behind (dot below -0.5) or beyond
			// 25 units.
			if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause || Time.timeScale == 0 || Vector3.Dot (toOther, forward) < -0.5f
			    || distanceToPlayer > 25) {
				enemySlider.gameObject.SetActive (false);
			} else {
				if (!enemySlider.gameObject.activeSelf) {
					enemySlider.gameObject.SetActive (true);
				}
				enemySlider.value = CurHp / MaxHp;
				// The bar sits one unit above the vehicle, in screen space.
				enemySlider.transform.position = Camera.main.WorldToScreenPoint (new Vector3 (transform.position.x, transform.position.y + 1f, transform.position.z));
				// Eases toward the scale set by CheckDistance instead of jumping to it.
				enemySlider.transform.localScale = Vector3.Lerp (enemySlider.transform.localScale, newScaleSlider, 10 * Time.deltaTime);
			}
		}

		if (Player && ArmorType == enArmorType.body)
			PlayerHealth.value = CurHp / MaxHp;
	}

	private void FixedUpdate()
	{
		if (StartFire)
		{
			if (curFireTime > 0)
			{
				// Inside FixedUpdate, Time.deltaTime gives the fixed step.
				curFireTime -= Time.deltaTime;
			}
			else
			{
				//текущее время горения кончилось
				TakeDamage(10f, transform.position);
				BodyParticles[3].Stop();
				StartFire = false;
			}
		}
		if (stopper > 0)
			stopper -= Time.deltaTime;
	}

	/// <summary>
	/// Нанесение урона этой единице техники
	/// </summary>
	/// <param name="damage">наносимый урон</param>
	/// <param name="contactPoint">точка нанесения</param>
	public void TakeDamage(float damage, Vector3 contactPoint)
	{
		// CurHp has no lower bound here and may go below zero.
		CurHp -= damage * UltimateAttack.QDamage;
		if (stopper <= 0)
		{
			// Three hits spawn particles, the fourth starts a 0.8 s pause and resets the count, so
			// bursts of hits do not flood the scene.
			if (counter < 3)
			{
				if (PlatformController.Instance.HightQuality)
					Instantiate(ChangeParticles, contactPoint, Quaternion.identity);
				else
					Instantiate(ChangeParticlesLow, contactPoint, Quaternion.identity);
				counter++;

			}
			else
			{
				stopper = 0.8f;
				counter = 0;
			}
		}
		if (ArmorType == enArmorType.normal)
		{
			// About 15% of hits throw debris.
			if (UnityEngine.Random.Range(0, 100) < 15f)//возможность разлетания частей (красиво)
			{
				if (PlatformController.Instance.HightQuality)
					Instantiate(DestroyParts, contactPoint, Quaternion.identity);
				else
					Instantiate(DestroyPartsLow, contactPoint, Quaternion.identity);
				SoundPlayer.Instance.Play("crash_barrier", 0.4f);
			}
			if (CurHp > 0)
			{
				
				// A value exactly on a threshold counts as the better state.
				if (CurHp >= maxQ)
				{
					if (Armor.Length > 0)
					{
						Armor[0].SetActive(true);
						Armor[1].SetActive(false);
						Armor[2].SetActive(false);
					}

				}
				else if (CurHp >= medQ && CurHp < maxQ)
				{
					if (Armor.Length > 0)
					{
						Armor[0].SetActive(false);
						Armor[1].SetActive(true);
						Armor[2].SetActive(false);
					}
				}
				else
				{
					if (Armor.Length > 0)
					{
						Armor[0].SetActive(false);
						Armor[1].SetActive(false);
						Armor[2].SetActive(true);
					}
				}
			} 
			else
			{
				// Normal armor is removed at zero; body type is never destroyed in this method.
				Instantiate(DestroyPart, transform.position, Quaternion.identity);
				if (UnityEngine.Random.Range(0, 2) == 1)
					SoundPlayer.Instance.Play("debris3", 0.6f);
				else
					SoundPlayer.Instance.Play("debris2", 0.6f);
				Destroy(gameObject);
			}

		}
		else
		{
			// 30% chance and only outside the pause; the inner 50% makes debris appear on about
			// 15% of hits.
			if (UnityEngine.Random.Range(0, 100) < 30 && stopper <= 0)
			{
				if (UnityEngine.Random.Range(0, 100) < 50)
				{
					if (CurHp > medQ && Player)
						ArmorStateGui.Instance.EnableCameraError(true);

					if(PlatformController.Instance.HightQuality)
						Instantiate(DestroyParts, contactPoint, Quaternion.identity);
					else
						Instantiate(DestroyPartsLow, contactPoint, Quaternion.identity);
				}
				SoundPlayer.Instance.Play("crash_car", 0.4f);
			}

			if (CurHp >= maxQ)
			{
				if (ArmorType == enArmorType.body)
				{
					BodyParticles[0].gameObject.SetActive(true);
					BodyParticles[1].gameObject.SetActive(false);
					BodyParticles[2].gameObject.SetActive(false);
					//для игрока
					if (Player)
					{
						SliderImage.color = GreenColor;
						ArmorStateIcon[0].SetActive(true);
						ArmorStateIcon[1].SetActive(false);
						ArmorStateIcon[2].SetActive(false);
					}
				}
			}
			else if (CurHp >= medQ && CurHp < maxQ)
			{
				if (ArmorType == enArmorType.body)
				{
					BodyParticles[0].gameObject.SetActive(false);
					BodyParticles[1].gameObject.SetActive(true);
					BodyParticles[2].gameObject.SetActive(false);
					//для игрока
					if (Player)
					{
						SliderImage.color = YellowColor;
						ArmorStateIcon[0].SetActive(false);
						ArmorStateIcon[1].SetActive(true);
						ArmorStateIcon[2].SetActive(false);
					}
				}
			}
			else
			{
				// Below 40% the player's camera error is switched off and both damage effects
				// show.
				if (ArmorType == enArmorType.body)
				{
					if (Player)
					{
						ArmorStateGui.Instance.EnableCameraError(false);
						SliderImage.color = RedColor;
						ArmorStateIcon[0].SetActive(false);
						ArmorStateIcon[1].SetActive(false);
						ArmorStateIcon[2].SetActive(true);
					}
					BodyParticles[0].gameObject.SetActive(false);
					BodyParticles[1].gameObject.SetActive(true);
					BodyParticles[2].gameObject.SetActive(true);
				}
			}
			// Voice lines play only while CurHp is between 9 and 10: 25% chance, then a 30/70
			// split.
			if (CurHp <= 10f && CurHp >= 9 && UnityEngine.Random.Range(0, 100) < 25)
				if (UnityEngine.Random.Range(0, 100) < 30)
					SoundPlayer.Instance.Play("Ah", 2f);
				else
					SoundPlayer.Instance.Play("What", 2f);

			// Bots count as dying at 10 HP, not zero; the Die flag keeps this block to a single
			// run.
			if (CurHp <= 10f && BotController != null && !BotController.Die)
			{
				// Achievement 5 fires only if it is still incomplete and its timer is running.
				if (!AchivEvents.Instance.complateAchiv [5] && WinLost.achivTimer > 0) {
					AchivEvents.Instance.EnableAchivEvent (5, 10);
				}
				BotController.Die = true;
				SoundPlayer.Instance.Play("r2d2_death", 0.7f);
				if (enemySlider != null)
					Destroy (enemySlider.gameObject);
				// The bar is gone, so its distance checks are stopped too.
				CancelInvoke ("CheckDistance");
			}
		}
	}

}
