/*
 * Runs a tapping game in which a toilet object slides back and forth and the player taps when it
 * lines up with a pipe; some hits start a colour round or a scale round instead. Update works as a
 * per-frame state machine, and shared flags (pause_start, gameover, fatal_error, rnd_mail_start,
 * init, c_active, scale_start, pause) choose which branch runs. Each judged tap goes to Add_time
 * or Rem_time. These adjust the countdown budget add_sec, set pause, and schedule Time1 one second
 * later to resume play and respawn the pipe. Random events spawn a disco or statue prefab or a
 * mail popup, and Gameover shows the end screen and reports the score to the Social API.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

/// <summary>
/// Needs a Renderer and a sounds_script on the same GameObject, because Start and Update fetch both
/// with GetComponent.
/// </summary>
public class toilet : MonoBehaviour {

	/// <summary>
	/// Holds the spawn position of the latest pipe. Every pipe spawn writes it, and this class
	/// never reads it.
	/// </summary>
	public Vector3 pos_pipe;

	public int score;
	public GameObject left;
	public GameObject right;
	/// <summary>
	/// Sign of horizontal motion, +1 or -1. Update sets it when a bound is reached, and Rem_time
	/// flips it after a miss.
	/// </summary>
	private float direct = 1f;
	/// <summary>
	/// X position of the next pipe. It starts at 0 and is re-rolled after every plain-round tap,
	/// then clamped to -0.9..0.9.
	/// </summary>
	private float pos_pipe_x;
	private float pos_pipe_x_prev;
	/// <summary>
	/// Distance moved per frame, not per second, so it is re-rolled only when a bound is reached.
	/// </summary>
	public float speed;

	/// <summary>
	/// Movement and the countdown in the plain round run only while this is true. Add_time,
	/// Rem_time and the mail popup clear it, and Time1 sets it again.
	/// </summary>
	private bool move = true;
	private GameObject pipe;
	public GameObject pipe_pref;
	public bool is_pipe;
	public Text score_text;

	public Text timer;
	public Text comment;
	/// <summary>
	/// Starts at 0 and only decreases by Time.deltaTime in the timed branches. The seconds shown
	/// are add_sec plus its truncated value.
	/// </summary>
	private float time;
	public int second;
	/// <summary>
	/// Countdown budget in seconds, starting at 30. Add_time raises it and Rem_time lowers it, so
	/// the displayed time moves without touching time itself.
	/// </summary>
	private int add_sec = 30;
	public GameObject face;
	private Animator anim_face;
	public string comment_text;

	public GameObject palitra;
	private RectTransform rect_palitra;
	public RectTransform[] rect_color;
	private Vector2 mouse_pos;
	public Texture2D[] color_textures;
	public GameObject[] color_choose;
	public float[] color_size;
	private Renderer t_render;
	private Renderer p_render;
	/// <summary>
	/// Target colour index (0-11) in a colour round, and also the texture given to respawned pipes.
	/// Gameover overwrites it with a profession index (0-4), which Url_btn reads.
	/// </summary>
	public int i;
	/// <summary>
	/// Index of the palette swatch currently under the pointer. A colour-round tap succeeds when it
	/// equals i.
	/// </summary>
	public int j;
	/// <summary>
	/// Last 0-499 roll for the disco and statue events; only 499 triggers one.
	/// </summary>
	public int g;
	/// <summary>
	/// True while a colour round runs. Add_time, Rem_time and the timeout clear it.
	/// </summary>
	private bool c_active = false;
	/// <summary>
	/// Set once the target colour for the current colour round has been rolled, so the roll happens
	/// only on the round's first frame.
	/// </summary>
	private bool c_change = false;
	/// <summary>
	/// Set after the first colour round starts and never cleared. From then on every new pipe is
	/// painted with texture i.
	/// </summary>
	private bool c_active_init = false;

	/// <summary>
	/// Screen units the palette pointer moves left each frame.
	/// </summary>
	private float pointer_speed = 3f;
	public GameObject pointer;
	private RectTransform rect_pointer;
	public float palitra_size;

	/// <summary>
	/// Goes up by one at each score that is a multiple of 5, capped at 10. Each level adds 0.005 to
	/// both ends of the speed range.
	/// </summary>
	public int level;
	public GameObject[] bonuses;

	/// <summary>
	/// False during the intro, when the toilet moves with no timer running. The first mouse click
	/// sets it.
	/// </summary>
	private bool init;
	/// <summary>
	/// Latest feedback popup. It is destroyed when the colour or scale instructions are shown, so
	/// it doesn't cover them.
	/// </summary>
	private GameObject bonus;

	public GameObject disco_pref;
	private GameObject disco;
	public GameObject statue_pref;
	private GameObject statue;
	private bool statue_run = false;
	public GameObject left_statue;
	public GameObject right_statue;
	private bool disco_run = false;

	/// <summary>
	/// Armed at scores just before a multiple of 5. While armed, each frame may start the disco or
	/// statue event.
	/// </summary>
	private bool random_run;
	/// <summary>
	/// Score at which the event chance was last armed, so that one score arms it only once.
	/// </summary>
	private int random_count;

	public GameObject scale_pref;
	private GameObject scale;
	private bool scale_start = false;
	/// <summary>
	/// Target scale the player must match, marked by the scale_pref frame.
	/// </summary>
	public float scale_factor;
	/// <summary>
	/// Previous target, used to push a new target away from it by 0.1 when the two are too close.
	/// </summary>
	private float scale_factor_prev;
	/// <summary>
	/// Sign of the scale oscillation between 0.6 and 1.4.
	/// </summary>
	private float scale_direct = 1f;

	public bool gameover;
	/// <summary>
	/// True only on frames where the first touch just began, so touch taps are treated like a
	/// mouse-button press.
	/// </summary>
	private bool touch_check;

	public GameObject mail;
	/// <summary>
	/// Set when the player dismisses the colour-round instructions. Later colour rounds then skip
	/// them and run the timer.
	/// </summary>
	private bool color_init;
	/// <summary>
	/// Same role as color_init, for the scale round.
	/// </summary>
	private bool scale_init;

	public GameObject skype_obj;
	public Text sk_txt;
	/// <summary>
	/// Lets the next disco or statue event also drive the skype popup once. The same score trigger
	/// that arms random_run sets it.
	/// </summary>
	private bool skype_run;

	public GameObject gd_msg;
	public GameObject bd_msg;
	public GameObject canvas;
	private Text msg_txt;

	public string[] good_txt;
	public string[] bad_txt;
	public string[] long_txt;
	/// <summary>
	/// Score at which a mail popup may still fire. Add_time resets it to the score, and firing
	/// bumps it by one, so each qualifying score fires at most once.
	/// </summary>
	public int random_mail;
	/// <summary>
	/// Blocks tap judging from a judged tap until Time1 runs one second later.
	/// </summary>
	private bool pause;
	private bool fatal_error;
	public GameObject error;
	/// <summary>
	/// Makes the fatal error in the 20-30 score band happen at most once per game.
	/// </summary>
	private bool fatal_error_check1;
	/// <summary>
	/// Same, for the 60-70 band.
	/// </summary>
	private bool fatal_error_check2;
	public bool rnd_mail_start;
	/// <summary>
	/// Set by Pause_btn. While true, Update does nothing at all.
	/// </summary>
	private bool pause_start;
	public GameObject exit_menu;
	public GameObject end_screen;
	public string[] prof_txt;
	public Text prof;
	public Text prof_button;
	public Text end_score_txt;
	/// <summary>
	/// Ensures Gameover runs once even though gameover stays true on every later frame.
	/// </summary>
	private bool gameover_check;
	/// <summary>
	/// Penalties chosen by score tier in Rem_time: the small one for missed colour or scale rounds,
	/// the big one for missed pipe taps.
	/// </summary>
	private int time_minus_small;
	private int time_minus_big;
	/// <summary>
	/// Caches components and fills the text arrays. Those arrays must already be sized in the
	/// inspector to at least 5, 20, 21 and 31 entries, or the writes throw.
	/// </summary>
	void Start () {
		rect_palitra = palitra.GetComponent<RectTransform> ();
		// Requests a 720x1270 windowed resolution.
		Screen.SetResolution(720,1270,false);
		score_text.text = "0";
		anim_face = face.GetComponent<Animator> ();
		t_render = GetComponent<Renderer> ();
		prof_txt [0] = "Менеджером среднего звена"; prof_txt [1] = "Продавцом-консультантом"; prof_txt [2] = "Сотрудником Почты России"; prof_txt [3] = "PHP программистом"; prof_txt [4] = "Кассиром в пятерочке";
		good_txt [0] = "Мне очень нравится, только надо всё переделать.";
		good_txt [1] = "Все хорошо, но не могли бы вы, сделать как DIOR.";
		good_txt [2] = "Мне в общем-то нравится, только сдвиньте слегка.";
		good_txt [3] = "Вот теперь отлично, немного подвигать и все.";
		good_txt [4] = "А давайте еще один вариант попробуем.";
		good_txt [5] = "Красиво, но я хотел по-другому.";
		good_txt [6] = "Я на следующей неделе уезжаю, давайте ускоримся.";
		good_txt [7] = "При увеличении деталей не видно.";
		good_txt [8] = "Покажите еще пару вариантов, чтобы мы выбрали.";
		good_txt [9] = "А дизайн вы можете добавить?";
		good_txt [10] = "А что так дорого? Тут работы на 2 дня всего.";
		good_txt [11] = "Я когда увижу, то, что я хочу, сразу скажу.";
		good_txt [12] = "Чета цвета какие-то тошнотные. Сделайте сочно!";
		good_txt [13] = "Я же присылал задание в пятницу вечером.";
		good_txt [14] = "Я когда вас выбрал, мне карты таро подсказали.";
		good_txt [15] = "Проект нужно сдать завтра!";
		good_txt [16] = "Я высылал аванс на прошлой неделе.";
		good_txt [17] = "О, вот так нормально!";
		good_txt [18] = "А сколько правок включены в стоимость?";
		good_txt [19] = "Картинка должна быть вкусная!";
		bad_txt [0] = "Ну это совсем не то, как я думал.";
		bad_txt [1] = "Ну вы читали ТЗ, я же все там написал.";
		bad_txt [2] = "Три раза вас прошу, поменяйте положение ближе.";
		bad_txt [3] = "Вот смотрите: как я показываю, так и двигайте.";
		bad_txt [4] = "Нет, так не красиво, а если по-другому сделать.";
		bad_txt [5] = "Ужасно выглядит, сами как думаете?";
		bad_txt [6] = "Это точно вы делали или школьник?";
		bad_txt [7] = "Мне вас советовали как профессионала!";
		bad_txt [8] = "Вообще-то сдавать надо было уже вчера.";
		bad_txt [9] = "Вы можете сами придумать??";
		bad_txt [10] = "Пока как-то грустно получается.";
		bad_txt [11] = "Выглядит не фотореалистично.";
		bad_txt [12] = "Вы сами разве не видите, что это не то???";
		bad_txt [13] = "Мы должны были закончить на прошлой неделе!";
		bad_txt [14] = "Посмотрите внимательнее в задание.";
		bad_txt [15] = "Вы сделали не по ТЗ. Ну и что, что его не было??";
		bad_txt [16] = "Вы меня бесите, не буду у вас больше заказывать.";
		bad_txt [17] = "Мне некогда комментировать. Внесите правки сами.";
		bad_txt [18] = "Нужно, чтобы было радостно, понимаете?";
		bad_txt [19] = "Кажется, мы не понимаем друг друга(";
		bad_txt [20] = "Вы что, специально так плохо сделали?";
		long_txt[0] = "Нам надо срочно все доделать, в понедельник Путин приезжает на приёмку.";
		long_txt[1] = "Работать по предоплате в нашей компании не принято, вы сначала все сделайте согласно ТЗ, а потом мы согласуем бюджет.";
		long_txt[2] = "Я не отвечал, т.к. был на конференции в Милане. Остаток за проект оплатить пока не могу – у самого денег нет(";
		long_txt[3] = "Я не знаю, как мне надо, но точно не так, как вы предлагаете. Можете ко мне подъехать, и я на экране нарисую?";
		long_txt[4] = "Почему так долго? У вас же программа сама все делает, надо только на кнопку нажать.";
		long_txt[5] = "У нас немного не коммерчески, вот я вчера был в туалете директора студии лебедева, там все по-другому. Давайте поставим как у них.";
		long_txt[6] = "Ну не цепляет, чего-то не хватает. Я тут поискал референсы, смотрите как на картинке MIR, можете повторить?";
		long_txt[7] = "Ужасно, это просто кошмар. Вы композицию вообще изучали, когда в институте на визуализатора учились? Тут совсем не так, как я хочу.";
		long_txt[8] = "Я узнаю, чего я хочу, когда увижу это. Сейчас это выглядит не так. Давайте сделаем еще один более дизайнерский вариант.";
		long_txt[9] = "Я вчера смотрел, и тут не по фен-шую все стоит, поменяйте все, я еще подумаю.";
		long_txt[10] = "Я тут вчера посидел, подумал. Сердце подсказывает мне, что я должен использовать больше зеленого!";
		long_txt[11] = "Можно нам поменять визуализатора, мы уже давно с вами работаем, и так плохо еще не было.";
		long_txt[12] = "Ну это не профессионально, в вашем портфолио все было по-другому. Может у нас и нет ТЗ, но вы же професионал, должны понимать.";
		long_txt[13] = "Выглядит странно, тут единственный способ исправить - все сделать заново.";
		long_txt[14] = "Я сделал новый вариант с помощью Microsoft Paint. Могли бы вы сделать нечто подобное? И к завтрашнему дню. Спасибо.";
		long_txt[15] = "Как вы можете спрашивать, какой нужен результат, если вы мне ещё ничего не показали.";
		long_txt[16] = "У меня нет времени комментировать, я плачу деньги за готовый результат.";
		long_txt[17] = "Если вы сделаете хорошую скидку, мы потом у вас еще 10 проектов закажем.";
		long_txt[18] = "Перешлите мне 3д модель, я сам доделаю. Только напишите, в какой программе.";
		long_txt[19] = "Давайте сделаем нормальный премиальный вариант, который отражает статусность нашего бренда.";
		long_txt[20] = "Поиграйте с цветами. Красный выглядит тревожно, он не продает.";
		long_txt[21] = "Я посовещался с коллегами на работе, и мы решили, что картинка недостаточно позитивная.";
		long_txt[22] = "Я показал этот вариант домработнице, и она сказала, что как-то нереалистично.";
		long_txt[23] = "Я вышлю точное задание в пятницу вечером и перезвоню.";
		long_txt[24] = "У нас было совещание, и мы решили, что это нам больше не нужно. Высылаю новое задание.";
		long_txt[25] = "Вы можете включиться в работу и предложить оптимальное решение?";
		long_txt[26] = "Я же вам говорил, что у меня нет дизайн-проекта. Мне нужны только картинки.";
		long_txt[27] = "Вы же 3д визуализатор, вот и визуализируйте мою идею. Должно быть классно и современно.";
		long_txt[28] = "Мне нужна качественная европейская подача моего проекта.";
		long_txt[29] = "Оплатить остаток за проект пока не могу, у меня заблокировали счет. Напишу на следующей неделе.";
		long_txt[30] = "Я бы и сам все нарисовал, но мне некогда. У меня собака жены рожает.";
	}

	void Update () {
		// Fetched every frame. Its hrd value widens the hit windows, and its methods play the
		// sounds.
		sounds_script sounds = GetComponent<sounds_script> ();
		// While the exit menu is open, skip every game branch, including the timers.
		if (!pause_start) {
			// Random.Range with ints excludes the upper bound, so 1..999 gives about a 1-in-999
			// chance per frame while the score is 20-30.
			if (!gameover && score >= 20 && score <= 30 && (Random.Range (1, 1000) == 1) && fatal_error_check1 == false) {fatal_error = true; fatal_error_check1 = true;
			}
			if (!gameover && score >= 60 && score <= 70 && (Random.Range (1, 1000) == 1) && fatal_error_check2 == false) { fatal_error = true; fatal_error_check2 = true;
			}
			// Normal play. Otherwise gameover takes priority over showing the error panel.
			if (!gameover && fatal_error == false) {
				// Fires only after both tutorials have been seen. Example: a hit takes the score
				// to 5, and Add_time sets random_mail to 5; then (5+1)%6==0 and
				// score==random_mail, so the mail opens and random_mail becomes 6, which stops it
				// firing again at this score.
				if ((score + 1) % 6 == 0 && score == random_mail && color_init && scale_init) { sounds.Msg(); rnd_mail_start = true; random_mail = random_mail + 1; comment.text = long_txt [Random.Range (0, 31)]; }
				// The mail popup freezes movement. A tap that isn't on a UI button closes it.
				if (rnd_mail_start) {
					move = false;
					mail.SetActive (true);
					// If Time1 destroyed the pipe while the mail was open, spawn a new one now,
					// keeping the chosen colour.
					if (!is_pipe) {
						pipe = Instantiate (pipe_pref, new Vector3 (pos_pipe_x, 2.58f, -2.71f), Quaternion.identity);
						pos_pipe = pipe.transform.position;
						pos_pipe_x_prev = pipe.transform.position.x;
						is_pipe = true;
						if (c_active_init) {
							p_render = pipe.GetComponent<Renderer> ();
							p_render.material.mainTexture = color_textures [i];
							foreach (Renderer r in pipe.GetComponentsInChildren<Renderer>()) {
								r.material.mainTexture = color_textures [i];
							}
						}
					}
					// Taps on a selected UI Button are ignored so that menu buttons don't also
					// count as game taps.
					if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {touch_check = true;
					} else touch_check = false;
						if (Input.GetMouseButtonDown (0) || touch_check) {
						if (EventSystem.current.IsPointerOverGameObject () && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<Button> () != null || Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId) && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<Button> () != null) {} else {
						move = true;
						// Resets timeScale, which this class never lowers itself.
						Time.timeScale = 1f;
						rnd_mail_start = false;
						mail.SetActive (false);
					}
				}
			}
				else {
					// Example: at score 4, (4+1)%5==0 and 4>random_count, so the event chance is
					// armed and random_count becomes 5. Arming waits while an event runs or the
					// mail is shown.
					if ((score + 1) % 5 == 0 && score > random_count && !disco_run && !statue_run && !mail.activeSelf) {
						random_run = true;
						random_count = score + 1;
						skype_run = true;
					}
					// Each frame the disco is tried first with a 1-in-500 roll, then the statue
					// with its own roll, so at most one event starts per arming.
					if (random_run && !disco_run && !statue_run) {
						g = Random.Range (0, 500);
						if (g == 499) {
							disco = Instantiate (disco_pref, new Vector3 (0f, 0f, 0f), Quaternion.identity);
							disco_run = true;
							random_run = false;
							if (skype_run) {
								skype skript = skype_obj.GetComponent<skype> ();
								skript.init = false;
								skript.up = false;
								sk_txt.text = "Cмотрите как я придумал - диско шар в туалете!";
								skype_run = false;
							}
						}
					}
					// A destroyed prefab compares equal to null, which ends the event and allows
					// the next one.
					if (disco_run && !disco) {
						disco_run = false;
					}
					if (random_run && !disco_run && !statue_run) {
						g = Random.Range (0, 500);
						if (g == 499) {
							// The statue appears at a random x between the two marker objects.
							statue = Instantiate (statue_pref, new Vector3 (Random.Range (left_statue.transform.position.x, right_statue.transform.position.x), 3, -0.98f), Quaternion.identity);
							statue_run = true;
							random_run = false;
							if (skype_run) {
								skype skript = skype_obj.GetComponent<skype> ();
								skript.init = false;
								skript.up = false;
								sk_txt.text = "Я тут статую нашел! Красиво?!";
								skype_run = false;
							}
						}
					}
					if (statue_run && !statue) {
						statue_run = false;
					}
					// Intro phase: the pipe is spawned, the timer shows 30, and the toilet moves,
					// but no countdown runs until the first click.
					if (!init) {
						if (!is_pipe) {
							pipe = Instantiate (pipe_pref, new Vector3 (pos_pipe_x, 2.58f, -2.71f), Quaternion.identity);
							pos_pipe = pipe.transform.position;
							pos_pipe_x_prev = pipe.transform.position.x;
							is_pipe = true;
						}
						anim_face.SetInteger ("time", 30);
						timer.text = "30";
						// While at or past the left marker's x, move in the negative direction; at
						// or past the right marker's x, move positive. Speed is re-rolled on each
						// frame spent beyond a bound.
						if (transform.position.x >= left.transform.position.x) {
							direct = -1;
							speed = Random.Range (0.025f + 0.005f * level, 0.04f + 0.005f * level);
						} else if (transform.position.x <= right.transform.position.x) {
							direct = 1;
							speed = Random.Range (0.025f + 0.005f * level, 0.04f + 0.005f * level);
						}
						transform.position = new Vector3 (transform.position.x + direct * speed, transform.position.y, transform.position.z);
						// Only a mouse click starts play here; the touch check used elsewhere
						// isn't applied.
						if (Input.GetMouseButtonDown (0) && !init) {
							mail.SetActive (false);
							init = true;
						}
					} else {
						// Colour round. The toilet stops and a pointer sweeps a palette of 12
						// swatches.
						if (c_active && !scale_start) {
							// Rolls the target colour once per round and paints only the pipe's
							// own renderer with it.
							if (!c_change) {
								i = Random.Range (0, 12);
								p_render = pipe.GetComponent<Renderer> ();
								p_render.material.mainTexture = color_textures [i];
								c_change = true;
							}
							// On the first colour round the instruction mail stays up and the
							// timer doesn't run until it is dismissed.
							if (color_init == false) {
								if (bonus) { Destroy (bonus); }
								mail.SetActive (true);
								comment_text = "Вроде бы не плохо. Давайте попробуем поиграться с цветом. Коснитесь экрана в момент когда цвет туалета совпадет с цветом трубы.";
							} else {
								time -= Time.deltaTime;
								// time falls from 0, and (int) truncates toward zero. For
								// example, time = -12.7 gives 30 + (-12) = 18 seconds left.
								// add_sec holds the seconds earned or lost.
								second = add_sec + (int)time;
								anim_face.SetInteger ("time", second);
								// Timing out in the colour round ends the game and closes the
								// round.
								if (second < 0) {
									second = 0;
									comment_text = "Mr. Rich: Я устал от Вашей некомпетентности, я ухожу!";
									gameover = true;
									c_active = false;
									sounds.Over ();
								}
								timer.text = second.ToString ();
							}
							// Palette and pointer stay hidden until the instructions are
							// dismissed.
							if (color_init) {
								palitra.SetActive (true);
								pointer.SetActive (true);
							}
							// Swatch rects and half-widths are looked up again every frame, so
							// resizing the UI at runtime is picked up.
							rect_color[0] = color_choose [0].GetComponent<RectTransform> ();
							rect_color[1] = color_choose [1].GetComponent<RectTransform> ();
							rect_color[2] = color_choose [2].GetComponent<RectTransform> ();
							rect_color[3] = color_choose [3].GetComponent<RectTransform> ();
							rect_color[4] = color_choose [4].GetComponent<RectTransform> ();
							rect_color[5] = color_choose [5].GetComponent<RectTransform> ();
							rect_color[6] = color_choose [6].GetComponent<RectTransform> ();
							rect_color[7] = color_choose [7].GetComponent<RectTransform> ();
							rect_color[8] = color_choose [8].GetComponent<RectTransform> ();
							rect_color[9] = color_choose [9].GetComponent<RectTransform> ();
							rect_color[10] = color_choose [10].GetComponent<RectTransform> ();
							rect_color[11] = color_choose [11].GetComponent<RectTransform> ();
							rect_pointer = pointer.GetComponent<RectTransform> ();
							palitra_size = rect_palitra.rect.width / 2;
							color_size[0] = rect_color [0].rect.width / 2;
							color_size[1] = rect_color [1].rect.width / 2;
							color_size[2] = rect_color [2].rect.width / 2;
							color_size[3] = rect_color [3].rect.width / 2;
							color_size[4] = rect_color [4].rect.width / 2;
							color_size[5] = rect_color [5].rect.width / 2;
							color_size[6] = rect_color [6].rect.width / 2;
							color_size[7] = rect_color [7].rect.width / 2;
							color_size[8] = rect_color [8].rect.width / 2;
							color_size[9] = rect_color [9].rect.width / 2;
							color_size[10] = rect_color [10].rect.width / 2;
							color_size[11] = rect_color [11].rect.width / 2;
							// Swatches are tested in order and the first whose x-span holds the
							// pointer wins. That swatch's texture is put on the toilet, and j
							// records its index.
							if (pointer.transform.position.x >= color_choose [0].transform.position.x - color_size [0] && pointer.transform.position.x <= color_choose [0].transform.position.x + color_size [0]) {
								t_render.material.mainTexture = color_textures [0];
								j = 0;
							} else if (pointer.transform.position.x >= color_choose [1].transform.position.x - color_size [1] && pointer.transform.position.x <= color_choose [1].transform.position.x + color_size [1]) {
								t_render.material.mainTexture = color_textures [1];
								j = 1;
							} else if (pointer.transform.position.x >= color_choose [2].transform.position.x - color_size [2] && pointer.transform.position.x <= color_choose [2].transform.position.x + color_size [2]) {
								t_render.material.mainTexture = color_textures [2];
								j = 2;
							} else if (pointer.transform.position.x >= color_choose [3].transform.position.x - color_size [3] && pointer.transform.position.x <= color_choose [3].transform.position.x + color_size [3]) {
								t_render.material.mainTexture = color_textures [3];
								j = 3;
							} else if (pointer.transform.position.x >= color_choose [4].transform.position.x - color_size [4] && pointer.transform.position.x <= color_choose [4].transform.position.x + color_size [4]) {
								t_render.material.mainTexture = color_textures [4];
								j = 4;
							} else if (pointer.transform.position.x >= color_choose [5].transform.position.x - color_size [5] && pointer.transform.position.x <= color_choose [5].transform.position.x + color_size [5]) {
								t_render.material.mainTexture = color_textures [5];
								j = 5;
							} else if (pointer.transform.position.x >= color_choose [6].transform.position.x - color_size [6] && pointer.transform.position.x <= color_choose [6].transform.position.x + color_size [6]) {
								t_render.material.mainTexture = color_textures [6];
								j = 6;
							} else if (pointer.transform.position.x >= color_choose [7].transform.position.x - color_size [7] && pointer.transform.position.x <= color_choose [7].transform.position.x + color_size [7]) {
								t_render.material.mainTexture = color_textures [7];
								j = 7;
							} else if (pointer.transform.position.x >= color_choose [8].transform.position.x - color_size [8] && pointer.transform.position.x <= color_choose [8].transform.position.x + color_size [8]) {
								t_render.material.mainTexture = color_textures [8];
								j = 8;
							} else if (pointer.transform.position.x >= color_choose [9].transform.position.x - color_size [9] && pointer.transform.position.x <= color_choose [9].transform.position.x + color_size [9]) {
								t_render.material.mainTexture = color_textures [9];
								j = 9;
							} else if (pointer.transform.position.x >= color_choose [10].transform.position.x - color_size [10] && pointer.transform.position.x <= color_choose [10].transform.position.x + color_size [10]) {
								t_render.material.mainTexture = color_textures [10];
								j = 10;
							} else if (pointer.transform.position.x >= color_choose [11].transform.position.x - color_size [11] && pointer.transform.position.x <= color_choose [11].transform.position.x + color_size [11]) {
								t_render.material.mainTexture = color_textures [11];
								j = 11;
							}
							// Once the pointer passes the palette's left edge, it jumps to the
							// right edge, so the sweep repeats.
							if (pointer.transform.position.x <= palitra.transform.position.x - palitra_size) {pointer.transform.position = new Vector2 (palitra.transform.position.x + palitra_size, pointer.transform.position.y);}
							pointer.transform.position = new Vector2 (pointer.transform.position.x - pointer_speed, pointer.transform.position.y);
						}
						// Scale round. The toilet grows and shrinks by 0.01 per frame between 0.6
						// and 1.4 until the player taps.
						if (!c_active && scale_start) {
							if (transform.localScale.x >= 1.4f) {
								scale_direct = -1f;
							} else if (transform.localScale.x <= 0.6f) {
								scale_direct = 1f;
							}
							transform.localScale = new Vector3 (transform.localScale.x + (scale_direct * 0.01f), transform.localScale.y + (scale_direct * 0.01f), transform.localScale.z + (scale_direct * 0.01f));
							// First scale round: show the instructions and hold the timer until
							// they are dismissed.
							if (!scale_init) {
								if (bonus) { Destroy (bonus); }
								mail.SetActive (true);
								comment_text = "Попробуем изменить размер. Что бы выбрать правильный коснитесь экрана в момент когда рамка выделения туалета совпадет с новой рамкой.";
							} else {
								time -= Time.deltaTime;
								second = add_sec + (int)time;
								anim_face.SetInteger ("time", second);
								timer.text = second.ToString ();
								if (second < 0) {
									second = 0;
									comment_text = "Mr. Rich: Я устал от Вашей некомпетентности, я ухожу!";
									gameover = true;
									sounds.Over ();
								}
							}
						}
						// Plain round. Respawns the pipe after Time1 destroys it, and the pipe
						// takes colour i once a colour round has happened.
						if (!c_active && !scale_start) {
							if (!is_pipe) {
								Destroy (pipe);
								pipe = Instantiate (pipe_pref, new Vector3 (pos_pipe_x, 2.58f, -2.71f), Quaternion.identity);
								if (c_active_init) {
									p_render = pipe.GetComponent<Renderer> ();
									p_render.material.mainTexture = color_textures [i];
									foreach (Renderer r in pipe.GetComponentsInChildren<Renderer>()) {
										r.material.mainTexture = color_textures [i];
									}
								}
								pos_pipe = pipe.transform.position;
								pos_pipe_x_prev = pipe.transform.position.x;
								is_pipe = true;
							}
							if (transform.position.x >= left.transform.position.x) {
								direct = -1;
								speed = Random.Range (0.025f + 0.005f * level, 0.04f + 0.005f * level);
							} else if (transform.position.x <= right.transform.position.x) {
								direct = 1;
								speed = Random.Range (0.025f + 0.005f * level, 0.04f + 0.005f * level);
							}
							// Only while moving does the countdown run. During the one-second
							// pause after a tap, the timer and the toilet both stand still.
							if (move) {
								time -= Time.deltaTime;
								second = add_sec + (int)time;
								anim_face.SetInteger ("time", second);
								if (second < 0) {
									second = 0;
									comment_text = "Mr. Rich: Я устал от Вашей некомпетентности, я ухожу!";
									move = false;
									gameover = true;
									sounds.Over ();
								}
								timer.text = second.ToString ();
								transform.position = new Vector3 (transform.position.x + direct * speed, transform.position.y, transform.position.z);
							}
						}
						// Tap handling for all rounds. The same UI-button filter applies, and
						// pause drops taps until Time1 clears it.
						if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) {touch_check = true;
						} else touch_check = false;
						if (Input.GetMouseButtonDown (0) || touch_check) {
							if (EventSystem.current.IsPointerOverGameObject () && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<Button> () != null || Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId) && EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.GetComponent<Button> () != null) {} else {
							if (!pause) {
								mouse_pos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
								// In a colour round, the first tap only dismisses the
								// instructions. Later taps score when the swatch under the pointer
								// (j) equals the target (i).
								if (c_active) {
									if (color_init == false) {
										color_init = true;
										mail.SetActive (false);
									} else if (j == i) {
										Add_time ();
										bonus = Instantiate (gd_msg, new Vector3 (300, 800, 0), Quaternion.identity);
										bonus.transform.parent = canvas.transform;
										msg_txt = bonus.GetComponentInChildren<Text> ();
										msg_txt.text = "Интересное сочетание. Давайте продолжим.";
									} else {
										Rem_time ();
										bonus = Instantiate (bd_msg, new Vector3 (300, 800, 0), Quaternion.identity);
										bonus.transform.parent = canvas.transform;
										msg_txt = bonus.GetComponentInChildren<Text> ();
										msg_txt.text = "Может вам монитор протереть? Цвета-то не сопадают!";
									}
								} else if (scale_start) {
									if (!scale_init) {
										mail.SetActive (false);
										scale_init = true;
									} else {
										// Example: with hrd 1 and scale_factor 1.0, any tapped
										// scale from 0.95 to 1.05 counts as a hit.
										if (transform.localScale.x <= scale_factor + 0.05f * sounds.hrd && transform.localScale.x >= scale_factor - 0.05f * sounds.hrd) {
											Add_time ();
											bonus = Instantiate (gd_msg, new Vector3 (300, 800, 0), Quaternion.identity);
											bonus.transform.parent = canvas.transform;
											msg_txt = bonus.GetComponentInChildren<Text> ();
											msg_txt.text = "Неплохой размерчик.";
										} else {
											Rem_time ();
											bonus = Instantiate (bd_msg, new Vector3 (300, 800, 0), Quaternion.identity);
											bonus.transform.parent = canvas.transform;
											msg_txt = bonus.GetComponentInChildren<Text> ();
											msg_txt.text = "Вы что, габаритов не видете?";
										}
									}
								} else {
									// Hit when the toilet is within 0.2*hrd of the pipe on x.
									// Example: with hrd 1 and the pipe at 0.3, any x from 0.1 to
									// 0.5 counts.
									if (transform.position.x <= pipe.transform.position.x + 0.2f * sounds.hrd && transform.position.x >= pipe.transform.position.x - 0.2f * sounds.hrd) {
										// Add_time runs before the round choice, so it sees a
										// plain round and awards 3 seconds.
										Add_time ();
										// Random.Range(1,5) yields 1..4. A colour round therefore
										// starts on 1 in 4 hits from score 2; otherwise a second
										// roll starts a scale round on 1 in 4 of the remaining
										// hits from score 4.
										if (Random.Range (1, 5) == 1 && score >= 2) {
											if (!color_init) {sounds.Msg();}
											bonus = Instantiate (gd_msg, new Vector3 (300, 800, 0), Quaternion.identity);
											bonus.transform.parent = canvas.transform;
											msg_txt = bonus.GetComponentInChildren<Text> ();
											msg_txt.text = "Попробуйте поиграть с цветом.";
											c_active = true;
											c_active_init = true;
											c_change = false;
										} else if (Random.Range (1, 5) == 1 && score >= 4) {
											if (!scale_init) {sounds.Msg();}
											bonus = Instantiate (gd_msg, new Vector3 (300, 800, 0), Quaternion.identity);
											bonus.transform.parent = canvas.transform;
											msg_txt = bonus.GetComponentInChildren<Text> ();
											msg_txt.text = "Попробуйте поиграть с размером.";
											scale_start = true;
											scale_factor = Random.Range (0.7f, 1.2f);
											// Pushes a new target that is within 0.1 of the last
											// one away by 0.1, so it may reach 1.3. Example:
											// previous 0.9 and a roll of 0.95 give 1.05.
											if (Mathf.Abs (scale_factor - scale_factor_prev) <= 0.1f) { scale_factor = scale_factor + 0.1f; }
											// The frame marking the target scale is spawned at the
											// toilet, rotated -90 on x and scaled to the target.
											// Add_time or Rem_time destroys it.
											scale = Instantiate (scale_pref, transform.position, Quaternion.identity);
											scale.transform.Rotate (new Vector3 (-90, 0, 0));
											scale.transform.localScale = new Vector3 (scale_factor, scale_factor, scale_factor);
											scale_factor_prev = scale_factor;
										} else {
											// The next pipe goes on the side the toilet just came
											// from, and the result is clamped to the -0.9..0.9
											// range. Example: moving right at x 0.5, a roll of 0.2
											// gives 0.2-0.3 = -0.1, and a roll of -0.8 gives -1.1,
											// clamped to -0.9.
											if (direct > 0) {
												pos_pipe_x = Random.Range (-0.9f, transform.position.x) - 0.3f;
												if (pos_pipe_x < -0.9f) {
													pos_pipe_x = -0.9f;
												}
											} else {
												pos_pipe_x = Random.Range (transform.position.x, 0.9f) + 0.3f;
												if (pos_pipe_x > 0.9f) {
													pos_pipe_x = 0.9f;
												}

											}

											bonus = Instantiate (gd_msg, new Vector3 (300, 800, 0), Quaternion.identity);
											bonus.transform.parent = canvas.transform;
											msg_txt = bonus.GetComponentInChildren<Text> ();
											msg_txt.text = good_txt [Random.Range (0, 20)];
										}
									} else {
										// A miss rolls the next pipe position the same way.
										// Rem_time then reverses direct, so the toilet heads back.
										if (direct > 0) {
											pos_pipe_x = Random.Range (-0.9f, transform.position.x) - 0.3f;
											if (pos_pipe_x < -0.9f) {
												pos_pipe_x = -0.9f;
											}
										} else {
											pos_pipe_x = Random.Range (transform.position.x, 0.9f) + 0.3f;
											if (pos_pipe_x > 0.9f) {
												pos_pipe_x = 0.9f;
											}
										}

										bonus = Instantiate (bd_msg, new Vector3 (300, 800, 0), Quaternion.identity);
										bonus.transform.parent = canvas.transform;
										msg_txt = bonus.GetComponentInChildren<Text> ();
										msg_txt.text = bad_txt [Random.Range (0, 21)];
										Rem_time ();
									}
								}
							}
								}
						}
						// The comment panel shows whatever comment_text the current branch set.
						comment.text = comment_text;
					}
				}
			} else if (gameover) {
				// Runs the end sequence once. The timeout branches only set gameover and
				// comment_text.
				if (!gameover_check) { Gameover (); gameover_check = true; }
			} else if (fatal_error) {error.SetActive (true);}
		}
	}

	/// <summary>
	/// Invoked one second after each judged tap. Clears pause, and in a plain round that isn't over
	/// it destroys the pipe so Update spawns the next one at pos_pipe_x.
	/// </summary>
	void Time1 () {
		pause = false;
		// After a hit that opened a colour or scale round, the current pipe is kept, because the
		// round uses it.
		if (!c_active && !scale_start && !gameover) {
			Destroy (pipe);
			is_pipe = false;
			move = true;
			palitra.SetActive (false);
			pointer.SetActive (false);
		}
	}
	/// <summary>
	/// Rewards a hit: +6 seconds for a colour or scale round, +3 for a plain one. Example: add_sec
	/// 30 and time -10.4 give a display of 33 + (-10) = 23.
	/// </summary>
	void Add_time () {
		sounds_script sounds = GetComponent<sounds_script> ();
		sounds.Sucsess ();
		pause = true;
		if (c_active || scale_start) {
			add_sec = add_sec + 6;
			c_active = false;
			// Closes any colour or scale round, so the next tap is judged as plain.
			scale_start = false;
			Destroy (scale);
		} else {
			add_sec = add_sec + 3;
		}
		second = add_sec + (int)time;
		anim_face.SetInteger ("time", second);
		timer.text = second.ToString();
		// Resumes play one second later through Time1. Until then, pause blocks further taps.
		Invoke ("Time1", 1);
		move = false;
		score = score + 1;
		// Lets the mail trigger in Update fire once at this score.
		random_mail = score;
		score_text.text = score.ToString ();
		// Example: the hit that makes the score 10 raises level by one, unless level is already
		// 10.
		if (score % 5 == 0 && level < 10) {
			level = level + 1;
		}
	}
	/// <summary>
	/// Penalises a miss with tiered amounts. Example: at score 20, a plain-round miss takes 10
	/// seconds and a colour or scale miss takes 6.
	/// </summary>
	void Rem_time () {
		if (score < 15) {
			time_minus_big = 5;
			time_minus_small = 3;
		} if (score >= 15 && score < 30) {
			time_minus_big = 10;
			time_minus_small = 6;
		} else if (score >= 30 && score < 60) {
			time_minus_big = 15;
			time_minus_small = 8;
		} else if (score >= 60 && score < 100) {
			time_minus_big = 20;
			time_minus_small = 10;
		}
		else if (score >= 100) {
			time_minus_big = 30;
			time_minus_small = 15;
		}
		sounds_script sounds = GetComponent<sounds_script> ();
		sounds.Fail ();
		pause = true;
		if (c_active || scale_start) {
			add_sec = add_sec - time_minus_small;
			c_active = false;
			scale_start = false;
			Destroy (scale); 
		} else {
			add_sec = add_sec - time_minus_big;
		}
		second = add_sec + (int)time;
		anim_face.SetInteger ("time", second);
		timer.text = second.ToString ();
		Invoke ("Time1", 1);
		// Reverses travel, so a miss sends the toilet back toward where it came from.
		direct = direct * -1;
		move = false;
		// A miss that drops the time below zero ends the game at once, before Update's own check.
		if (second < 0) { gameover = true; sounds.Over ();}
	}
	/// <summary>
	/// Reports the score when a user is signed in, then shows the end screen with a random
	/// profession from prof_txt.
	/// </summary>
	public void Gameover () {
		if (Social.localUser.authenticated) {
			Social.ReportScore (score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {});
		}
		// Reuses i as the profession index (0-4), which Url_btn reads later.
		i=Random.Range(0,5);
		pause = true;
		end_screen.SetActive (true);
		end_score_txt.text = score.ToString ();
		prof.text = prof_txt [i] + "?";
		prof_button.text = "Стать " + prof_txt [i];
	}
	/// <summary>
	/// Hides the error panel and clears fatal_error, so Update resumes normal play.
	/// </summary>
	public void Comm () {
		error.SetActive (false);
		fatal_error = false;
	}
	/// <summary>
	/// Sets the same flag as the score-based mail trigger, so Update opens the mail popup on its
	/// next frame.
	/// </summary>
	void RandomMail () {
		rnd_mail_start = true;
	}
	/// <summary>
	/// Stops all Update logic and shows the exit menu until Return_btn or Exit_btn runs.
	/// </summary>
	public void Pause_btn () {
		pause_start = true;
		exit_menu.SetActive (true);
	}
	public void Return_btn () {
		pause_start = false;
		exit_menu.SetActive (false);
	}
	/// <summary>
	/// Reports the score when a user is signed in, then loads the start menu scene.
	/// </summary>
	public void Exit_btn () {
		if (Social.localUser.authenticated) {
			Social.ReportScore (score, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => { });
		}
		SceneManager.LoadScene ("Start_menu");
		pause_start = false;
	}
	/// <summary>
	/// Reloads the game scene, which resets every field to its serialized or initial value.
	/// </summary>
	public void Restart_btn () {
		SceneManager.LoadScene ("GameMobile");
	}
	/// <summary>
	/// Opens a job-search page for the profession Gameover picked. Values 0-4 of i follow the order
	/// of prof_txt.
	/// </summary>
	public void Url_btn () {
		if (i == 0) {
			Application.OpenURL ("https://www.superjob.ru/vacancy/search/?keywords=Менеджер%20среднего%20звена&ruf=0&sbmit=1");
		} else if (i == 1) {
			Application.OpenURL ("https://www.superjob.ru/vacancy/search/?keywords=Продавец%20консультант&ruf=0&sbmit=1");
		} else if (i == 2) {
			Application.OpenURL ("https://www.superjob.ru/vacancy/search/?keywords=Оператор%20в%20пункт%20выдачи%20почтовых%20отправлений%20&ruf=0&sbmit=1");
		} else if (i == 3) {
			Application.OpenURL ("https://www.superjob.ru/vacancy/search/?keywords=PHP%20программист&ruf=0&sbmit=1");
		} else if (i == 4) {
			Application.OpenURL ("https://www.superjob.ru/vacancy/search/?keywords=Кассир%20в%20пятерочку&ruf=0&sbmit=1");
		}
	}
}
