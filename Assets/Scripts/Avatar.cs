/*
 * Drives the player avatar through a start countdown, dashes between selected veggies, combo
 * launches, gravity flight, power-ups, hits and death. Each fixed step FixedUpdate runs the intro
 * or unpause countdown, ticks the power-up timers and calls movement. movement either steps toward
 * the head of DashVeggies and slices it, or applies gravity and tilt to the per-second velocity.
 * SetSlice fills DashVeggies from PlayerInput.VeggieHits and starts a dash, and the last slice of
 * a dash sets the upward launch speed from the combo size. Power-up entry points set duration and
 * coefficient fields that FixedUpdate counts down and movement reads, while LateUpdate keeps the
 * effect objects on the avatar. Start must run first because it caches the animation states, slice
 * planes and effect objects that every other method uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace IxvaLia{
/// <summary>
/// Player controller; velocity, Dashing, Spinning, comboAmount and the power-up durations are
/// shared between the per-step update, the dash logic and the public entry points called by other
/// scripts.
/// </summary>
public sealed class Avatar : MonoBehaviour
{
	/// <summary>
	/// Random index into Constants.SFXCuts (0 to 3) or Constants.SFXSwooshes (0 to 1), since the
	/// integer Random.Range excludes its maximum.
	/// </summary>
	private int soundIndex;
	/// <summary>
	/// Camera set from outside this class; its position places the darken plane and the intro
	/// camera path, and its Stopped flag is toggled on pause and death.
	/// </summary>
	[HideInInspector] public FollowCam MyCam;
	/// <summary>
	/// Veggie at the head of the dash queue that the current step moves toward.
	/// </summary>
	private Veggie currentVeg;
	/// <summary>
	/// Units differ by branch: while dashing it holds the displacement added each fixed step,
	/// otherwise it is a per-second velocity scaled by Time.deltaTime before it moves the avatar.
	/// </summary>
	[HideInInspector] public Vector3 velocity;
	[HideInInspector] public Vector3 acceleration;
	/// <summary>
	/// Copied from Physics.gravity in Start and added to velocity once per fixed step, without a
	/// deltaTime factor.
	/// </summary>
	[HideInInspector] public Vector3 gravity;
	private Vector3 lastPosition;
	/// <summary>
	/// Cap on upward speed, applied both to dash steps and to free flight.
	/// </summary>
	private float maxVelocity = 200.0f;
	/// <summary>
	/// Floor on falling speed outside of float; Match mode overwrites it each step with a value
	/// that grows with game time.
	/// </summary>
	private float minVelocity = -30.0f;
	/// <summary>
	/// Falling this far below highestPoint kills the avatar outside Match mode; with highestPoint
	/// 500 death comes below y = 380.
	/// </summary>
	[HideInInspector] public float DeathRange = 120.0f;
	/// <summary>
	/// Scale of each dash step; during the post-slice delay movement uses 5% of it.
	/// </summary>
	public float DashSpeed = 0.4f;
	/// <summary>
	/// Launch speed is comboBaseSpeed * comboExpSpeed^n * comboMult, so each extra veggie
	/// multiplies it by 1.3; for n = 3 it is 12.2 * 2.197 = 26.80.
	/// </summary>
	private float comboBaseSpeed = 12.2f;
	private float comboExpSpeed = 1.3f;
	[HideInInspector] public bool Dashing = false;
	[HideInInspector] public bool Stopped = false;
	/// <summary>
	/// Veggies still to slice in this dash, in slicing order; the head is the current target.
	/// </summary>
	[HideInInspector] public Queue<Veggie> DashVeggies = new Queue<Veggie>();
	/// <summary>
	/// Veggie count when the dash began; comparing it with DashVeggies.Count tells whether the head
	/// is the first veggie of the combo.
	/// </summary>
	private int comboAmount = 0;
	/// <summary>
	/// Lets the avatar LookAt only its first target once per dash; reset when the dash ends.
	/// </summary>
	private bool firstOriented = false;
	/// <summary>
	/// Counts down after each slice; while positive the avatar creeps at reduced speed and the
	/// orientation slerps are skipped.
	/// </summary>
	private float currentSliceDelay;
	public float BaseSliceDelay = 0.1f;
	/// <summary>
	/// The three Orient flags are set when a dash ends, slerp the rotation in FixedUpdate and are
	/// all cleared once currentOrientTime reaches orientTime.
	/// </summary>
	public bool OrientUpRight = false;
	public bool OrientUpLeft = false;
	public bool OrientForward = false;
	/// <summary>
	/// Until true, non-dash movement zeroes velocity so the avatar hangs in place; SetSlice, Boost,
	/// Match setup or the debug intro sets it.
	/// </summary>
	public bool started = false;
	/// <summary>
	/// Ensures the slice animation for the current target starts only once, cleared after that
	/// veggie is sliced.
	/// </summary>
	private bool currentVegAnimated = false;
	private float highestPoint;
	/// <summary>
	/// Floor on upward velocity during float; the initial value is always replaced by StartFloat
	/// before float can be active.
	/// </summary>
	private float floatMinVelocity = 1000.0f;
	/// <summary>
	/// floatXTimeDilation and floatXRangeCoeff shape the sideways sway during float: x moves by
	/// cos(floatDuration * 4) * 1.8 per second.
	/// </summary>
	private float floatXTimeDilation = 4.0f;
	private float floatXRangeCoeff = 1.8f;
	/// <summary>
	/// Multiplies the launch speed while PoisonDuration is positive; set by StartPoison.
	/// </summary>
	private float poisonCoefficient = 1f;
	private float teaBaseCoefficient = 1f;
	/// <summary>
	/// Seconds the tea effect stays visible after a tea-boosted launch, measured by
	/// currentTeaEmitTime.
	/// </summary>
	private float teaEmitTime = 0.5f;
	private PlayerInput pI;
	[HideInInspector] public bool Dragonning = false;
	/// <summary>
	/// Slerp factor is currentOrientTime / orientTime; the start value 0.4 is above 0.33 so the
	/// factor exceeds 1 until a dash end resets it to 0.
	/// </summary>
	private float orientTime = 0.33f;
	private float currentOrientTime = 0.4f;
	/// <summary>
	/// Seconds of dragon flight left; while positive movement skips gravity.
	/// </summary>
	[HideInInspector] public float dragonDuration = 0.0f;
	private GameObject dragonObject;
	private GameObject teaObject;
	private GameObject leafObject;
	[HideInInspector] public GameObject boostObject;
	[HideInInspector] public float boostDuration;
	[HideInInspector] public GameObject whirlwindObject;
	public GameObject PoisonObject;
	private GameObject oniObject;
	private float floatDuration;
	public float PoisonDuration;
	private float currentTeaEmitTime;
	[HideInInspector] public float TeaDuration;
	public float CurseDuration;
	/// <summary>
	/// timeSincePlayedWhirlwind and timeSincePlayedSpin are -1 when idle, set to 0 when the intro
	/// clip plays, and count up until the clip length is reached, when the looping clip starts.
	/// </summary>
	private float timeSincePlayedWhirlwind = -1f;
	private float timeSincePlayedSpin = -1f;
	public bool cameraMove = true;
	/// <summary>
	/// Gravity multiplier applied while CurseDuration is positive.
	/// </summary>
	private float gravMultiplier;
	/// <summary>
	/// When set, death opens the chance menu instead of the death menu and consumes the token.
	/// </summary>
	[HideInInspector] public bool ChanceToken = false;
	/// <summary>
	/// Hit points used only in Precision mode by Bomb.
	/// </summary>
	public int lives = 3;
	public float MatchInitialHeight = 500;
	/// <summary>
	/// Match floor on falling speed moves from matchFallMin to matchFallMax over the first 300
	/// seconds of game time.
	/// </summary>
	private float matchFallMin = -4f;
	private float matchFallMax = -8f;

	/// <summary>
	/// 1.5 in Hardcore, 1 otherwise; scales every launch and boost speed.
	/// </summary>
	private float comboMult = 1.0f;

	//ANIMATIONS
	bool whirlwindCombo = false;
	private AnimationState idleState;
	private AnimationState dashState;
	private AnimationState sliceState;
	private AnimationState sliceState2;
	private AnimationState sliceState3;
	/// <summary>
	/// Set when the flip animation starts on a final slice, so the flip end animation plays once
	/// upward speed drops below 15.5.
	/// </summary>
	private bool flipping = false;
	private AnimationState flipBeginState;
	private AnimationState flipLoopState;
	private AnimationState flipEndState;
	public bool Spinning = false;
	/// <summary>
	/// Set when a long combo ends with the spin animation, so the spin end plays when upward speed
	/// drops below 15.5.
	/// </summary>
	bool comboSpinning = false;
	private AnimationState spinBeginState;
	private AnimationState spinLoopState;
	private AnimationState spinEndState;
	private AnimationState jumpState;
	private AnimationState fallBeginState;
	private AnimationState fallLoopState;
	private AnimationState fallEndState;
	private bool falling = false;
	private AnimationState leafBeginState;
	private AnimationState leafLoopState;
	private AnimationState leafEndState;
	/// <summary>
	/// Tracks whether the leaf begin animation has played, so begin and end each play once per
	/// float phase.
	/// </summary>
	private bool leafAnimBegun = false;
	private AnimationState deathBeginState;
	private AnimationState deathLoopState;
	/// <summary>
	/// True while the death loop animation is blended in; cleared when the avatar rises or dashes
	/// again.
	/// </summary>
	private bool deathAnim = false;
	private AnimationState dragonBeginState;
	private AnimationState dragonLoopState;
	private AnimationState dragonEndState;
	/// <summary>
	/// currentAnimState and currentAnimTime record what was playing so Pause can stop all animation
	/// and UnPause can resume it at the same time.
	/// </summary>
	private AnimationState currentAnimState;
	private float currentAnimTime;

	/// <summary>
	/// Slice effect planes; sPlane1 to sPlane3 flash on normal slices and sPlane4, on the right
	/// hand, serves flips and the whirlwind spin.
	/// </summary>
	SlicePlane sPlane1;
	SlicePlane sPlane2;
	SlicePlane sPlane3;
	SlicePlane sPlane4;
	/// <summary>
	/// Plane chosen by the slice animation for the next cut; set to -1 after firing so a cut
	/// without a new choice activates no plane.
	/// </summary>
	int sliceNum = 1;
	/// <summary>
	/// Guards Kill so only one KillCoroutine runs.
	/// </summary>
	public bool Killing = false;
	public bool Dead = false;
	GameObject comboParticle;
	private float cameraMoveTime;

	/// <summary>
	/// Unpause countdown clock; starting at 4, above the 3.5 limit, keeps the countdown off until
	/// UnPause sets it to 0.
	/// </summary>
	private float unPauseTime = 4.0f;
	/// <summary>
	/// Number of ready/set/go sounds already played (0 to 3), shared by the intro and the unpause
	/// countdown so each sound plays once per stage.
	/// </summary>
	private int rsgSoundPlayed = 0;
	/// <summary>
	/// Whether every veggie in the dash has the same type, with the rules in SetSlice; Match only
	/// scores and dashes homogenous combos.
	/// </summary>
	private bool comboHomogenous = false;
	public float DeathTime = 0f;
	public bool Invulnerable = false;
	/// <summary>
	/// Fade clock clamped to 0 to 0.5 seconds; the darken plane alpha is lerped from it up to 0.28.
	/// </summary>
	private float comboDarkenTime;
	private GameObject comboDarkenPlane;
	private bool comboDarken = false;
	/// <summary>
	/// tilting, tiltAmount and TiltTime: when accelerometer control ends, tiltAmount keeps the last
	/// x speed and FixedUpdate eases it to 0 over 0.5 seconds of TiltTime.
	/// </summary>
	private bool tilting = false;
	private float tiltAmount = 0f;
	public float TiltTime = 0.7f;
	/// <summary>
	/// Veggies cut during dragon flight, counted outside this class and scored by
	/// ProcessDragonCombo.
	/// </summary>
	public int DragonCombo = 0;
	/// <summary>
	/// Position of the last veggie sliced, used to place the chain announcement on screen.
	/// </summary>
	private Vector3 lastVegPos;

	private void Start()
	{
		// Resets the run flags so a reloaded scene starts alive, not dashing and without a chance
		// token.
		Dead = false;
		Killing = false;
		Stopped = false;
		ChanceToken = false;
		// Debug mode keeps the avatar invulnerable for the whole run.
		if (!Constants.DebugMode)
		{
			Invulnerable = false;
		}
		else
		{
			Invulnerable = true;
		}
		lives = 3;
		started = false;
		// Match starts facing the same rotation that OrientForward slerps toward.
		if(Constants.CurrentGameMode == GameMode.Match)
			transform.rotation = Quaternion.Euler(Vector3.right * -90 + Vector3.up * 180);
		// Constants.BombMat is one shared material, so this tints every bomb that uses it.
		if (Constants.CurrentGameMode == GameMode.Precision)
			Constants.BombMat.color = Color.red;
		else
			Constants.BombMat.color = Color.white;
		pI = GetComponent<PlayerInput>();
		gravity = Physics.gravity;
		// Requests 60 frames per second.
		Application.targetFrameRate = 60;
		// The combo particle is created once and only toggled active afterwards.
		comboParticle = (GameObject)Instantiate(Resources.Load("comboParticle"));
		comboParticle.active = false;
		// Caches the clip states by name; each name must exist on the Animation component or the
		// later layer setup fails.
		idleState = animation["defaultPose"];
		jumpState = animation["jump"];
		dashState = animation["dash"];
		sliceState = animation["slice"];
		sliceState2 = animation["slice2"];
		sliceState3 = animation["slice3"];
		flipBeginState = animation["flip_begin"];
		flipLoopState = animation["flip_loop"];
		flipEndState = animation["flip_end"];
		spinBeginState = animation["spin_begin"];
		spinLoopState = animation["spin_loop"];
		spinEndState = animation["spin_end"];
		leafBeginState = animation["leaf_begin"];
		leafLoopState = animation["leaf_loop"];
		leafEndState = animation["leaf_end"];
		fallBeginState = animation["fall_begin"];
		fallLoopState = animation["fall_loop"];
		fallEndState = animation["fall_end"];
		deathBeginState = animation["die_start"];
		deathLoopState = animation["die_loop"];
		dragonBeginState = animation["dragon_begin"];
		dragonLoopState = animation["dragon_loop"];
		dragonEndState = animation["dragon_end"];

		// Layers order the blending: idle 0, jump and fall 1, dash 2, slices 3, death, spin and
		// dragon 4, flip and leaf 5; higher layers take weight first.
		idleState.layer = 0;
		idleState.wrapMode = WrapMode.Loop;
		idleState.weight = 1;
		this.animation.Play(idleState.name);
		currentAnimState = idleState;

		// Weight 0 here means the jump loop contributes nothing until movement blends it in while
		// rising.
		jumpState.layer = 1;
		jumpState.wrapMode = WrapMode.Loop;
		jumpState.weight = 0;

		// Dash is started at weight 0 so movement can fade it in and out by weight alone.
		dashState.layer = 2;
		dashState.wrapMode = WrapMode.Loop;
		this.animation.Play(dashState.name);
		currentAnimState = dashState;
		dashState.weight = 0;

		// Animation events call the named method on this object at the given clip time, which is
		// how each begin clip hands over to its loop clip.
		AnimationEvent evt = new AnimationEvent();
		evt.functionName = "startDeathLoop";
		evt.time = 0.2f;
		deathBeginState.clip.AddEvent(evt);
		deathBeginState.layer = 4;
		// ClampForever holds the last frame until the death loop event takes over.
		deathBeginState.wrapMode = WrapMode.ClampForever;
		deathBeginState.weight = 0;

		deathLoopState.layer = 4;
		deathLoopState.wrapMode = WrapMode.Loop;
		deathLoopState.weight = 0;
		deathAnim = false;

		// The three slice clips share layer 3 and play once per cut.
		sliceState.layer = 3;
		sliceState.wrapMode = WrapMode.Once;
		sliceState.weight = 0;

		sliceState2.layer = 3;
		sliceState2.wrapMode = WrapMode.Once;
		sliceState2.weight = 0;

		sliceState3.layer = 3;
		sliceState3.wrapMode = WrapMode.Once;
		sliceState3.weight = 0;
		sliceState3.speed = 1.5f;

		// Flip begin calls startFlipLoop 0.1 seconds in, which also hides sPlane4.
		flipBeginState.layer = 5;
		flipBeginState.wrapMode = WrapMode.Once;
		flipBeginState.weight = 0;
		flipBeginState.speed = 1.5f;
		evt = new AnimationEvent();
		evt.functionName = "startFlipLoop";
		evt.time = 0.1f;
		flipBeginState.clip.AddEvent(evt);

		flipLoopState.layer = 5;
		flipLoopState.wrapMode = WrapMode.Loop;
		flipLoopState.weight = 0;
		flipLoopState.speed = 2;


		flipEndState.layer = 5;
		flipEndState.wrapMode = WrapMode.Once;
		flipEndState.weight = 0;
		flipEndState.speed = 2;


		spinBeginState.layer = 4;
		spinBeginState.wrapMode = WrapMode.Once;
		spinBeginState.weight = 0;
		spinBeginState.speed = 2;
		evt.functionName = "startSpinLoop";
		evt.time = 0.1f;
		spinBeginState.clip.AddEvent(evt);

		spinLoopState.layer = 4;
		spinLoopState.wrapMode = WrapMode.Loop;
		spinLoopState.weight = 0;
		spinLoopState.speed = 2;

		spinEndState.layer = 4;
		spinEndState.wrapMode = WrapMode.Once;
		spinEndState.weight = 0;
		spinEndState.speed = 2;

		// Leaf begin hands over to startLeafLoop 0.1 seconds in, which also starts the leaf effect
		// loop.
		leafBeginState.layer = 5;
		leafBeginState.wrapMode = WrapMode.Once;
		leafBeginState.weight = 0;
		leafBeginState.speed = 1.5f;
		evt = new AnimationEvent();
		evt.functionName = "startLeafLoop";
		evt.time = 0.1f;
		leafBeginState.clip.AddEvent(evt);

		leafLoopState.layer = 5;
		leafLoopState.wrapMode = WrapMode.Loop;
		leafLoopState.weight = 0;
		leafLoopState.speed = 2;

		leafEndState.layer = 5;
		leafEndState.wrapMode = WrapMode.Once;
		leafEndState.weight = 0;
		leafEndState.speed = 2;

		// Fall begin hands over to startFallLoop 0.4 seconds in.
		fallBeginState.layer = 1;
		fallBeginState.wrapMode = WrapMode.Once;
		fallBeginState.weight = 0;
		evt = new AnimationEvent();
		evt.functionName = "startFallLoop";
		evt.time = 0.4f;
		fallBeginState.clip.AddEvent(evt);

		fallLoopState.layer = 1;
		fallLoopState.wrapMode = WrapMode.Loop;
		fallLoopState.weight = 0;

		fallEndState.layer = 1;
		fallEndState.wrapMode = WrapMode.Once;
		fallEndState.weight = 0;

		// Dragon begin hands over to startDragonLoop 0.15 seconds in.
		dragonBeginState.layer = 4;
		dragonBeginState.wrapMode = WrapMode.Once;
		dragonBeginState.weight = 0;
		evt = new AnimationEvent();
		evt.functionName = "startDragonLoop";
		evt.time = 0.15f;
		dragonBeginState.clip.AddEvent(evt);

		dragonLoopState.layer = 4;
		dragonLoopState.wrapMode = WrapMode.Loop;
		dragonLoopState.weight = 1;

		dragonEndState.layer = 4;
		dragonEndState.wrapMode = WrapMode.Once;
		dragonEndState.weight = 0;

		// The child names and the bone path below must match the model hierarchy; sPlane4 follows
		// the hand while the others stay on the root.
		sPlane1 = transform.FindChild("slash_2").GetComponent<SlicePlane>();
		sPlane2 = transform.FindChild("slash_1").GetComponent<SlicePlane>();
		sPlane3 = transform.FindChild("slash_3").GetComponent<SlicePlane>();
		sPlane4 = transform.FindChild("root").FindChild("chest").FindChild("shoulder").FindChild("r_shoulder").FindChild("r_elbow").FindChild("r_hand").FindChild("slash_4").GetComponent<SlicePlane>();
		// Gives PlacementManager this avatar before any placement update runs.
		PlacementManager.Initialize(this);

		// Each effect is instantiated once and hidden together with its children; the later show
		// and hide code walks the same depth, two levels for dragon and leaf and one level for the
		// others.
		dragonObject = (GameObject)Instantiate(Resources.Load("effectDragon"));
		dragonObject.active = false;
		for (int i = 0; i < dragonObject.transform.childCount; i++) {
			dragonObject.transform.GetChild(i).gameObject.active = false;
			for (int j = 0; j < dragonObject.transform.GetChild(i).childCount; j++) {
				dragonObject.transform.GetChild(i).GetChild(j).gameObject.active = false;
			}
		}
		teaObject = (GameObject)Instantiate(Resources.Load("effectTea"));
		teaObject.active = false;
		for (int i = 0; i < teaObject.transform.childCount; i++) {
			teaObject.transform.GetChild(i).gameObject.active = false;
		}
		leafObject = (GameObject)Instantiate(Resources.Load("effectLeaf"));
		leafObject.active = false;
		for (int i = 0; i < leafObject.transform.childCount; i++) {
			leafObject.transform.GetChild(i).gameObject.active = false;
			for (int j = 0; j < leafObject.transform.GetChild(i).childCount; j++) {
				leafObject.transform.GetChild(i).GetChild(j).gameObject.active = false;
			}
		}
		whirlwindObject = (GameObject)Instantiate(Resources.Load("effectWhirlwind"));
		whirlwindObject.active = false;
		for (int i = 0; i < whirlwindObject.transform.childCount; i++) {
			whirlwindObject.transform.GetChild(i).gameObject.active = false;
		}
		PoisonObject = (GameObject)Instantiate(Resources.Load("effectPoison"));
		PoisonObject.active = false;
		for (int i = 0; i < PoisonObject.transform.childCount; i++) {
			PoisonObject.transform.GetChild(i).gameObject.active = false;
		}
		oniObject = (GameObject)Instantiate(Resources.Load("effectOni"));
		oniObject.active = false;
		for (int i = 0; i < oniObject.transform.childCount; i++) {
			oniObject.transform.GetChild(i).gameObject.active = false;
		}
		boostObject = (GameObject)Instantiate(Resources.Load("boostEffect"));
		boostObject.active = false;
		// Boost particles stay present but stop emitting until Boost turns them on.
		boostObject.transform.GetChild(0).gameObject.GetComponent<ParticleEmitter>().emit = false;
		boostObject.transform.GetChild(1).gameObject.GetComponent<ParticleEmitter>().emit = false;


		// Starts the intro camera sweep and countdown handled in FixedUpdate.
		cameraMove = true;
		cameraMoveTime = 0;

		// Match begins high above the ground, already started and in the fall loop, with a small
		// falling speed floor.
		if(Constants.CurrentGameMode == GameMode.Match){
			minVelocity = -5;
			transform.position = Vector3.up * (MatchInitialHeight + 35);
			started = true;
			transform.LookAt(transform.position + Vector3.up*10f, Vector3.forward);
			animation.Play(fallLoopState.name);
			currentAnimState = fallLoopState;
			animation.Blend(fallLoopState.name, 1f, 0.2f);
		}

		// Tints the shared slice material by equipped weapon; weapons not listed keep the current
		// tint.
		switch(AccountManager.weaponEquipped) 
		{
		case Weapon.Katana:
			Constants.SliceMat.SetColor("_TintColor",Color.white*0.5f);
			break;
		case Weapon.Usugama:
			Constants.SliceMat.SetColor("_TintColor",Color.cyan*0.4f);
			break;
		case Weapon.GreenSpear:
			Constants.SliceMat.SetColor("_TintColor",Color.green*0.4f);
			break;
		case Weapon.Nailbat:
			// Red plus yellow gives (2, 1, 0, 2); scaling by 0.2 gives (0.4, 0.2, 0, 0.4) before
			// alpha is set to 0.4.
			Color nailbatColor = (Color.red + Color.yellow);
			nailbatColor *= 0.2f;
			nailbatColor.a = 0.4f;
			Constants.SliceMat.SetColor("_TintColor",nailbatColor);
			break;
		case Weapon.TattooBlade:
			Constants.SliceMat.SetColor("_TintColor",Color.black*0.4f);
			break;
		case Weapon.DragonSword:
			Constants.SliceMat.SetColor("_TintColor",(Color.red + Color.yellow)*0.4f);
			break;
		}
		// Each slice plane adjusts its UVs for the equipped weapon.
		sPlane1.ModifyUVs(AccountManager.weaponEquipped);
		sPlane2.ModifyUVs(AccountManager.weaponEquipped);
		sPlane3.ModifyUVs(AccountManager.weaponEquipped);
		sPlane4.ModifyUVs(AccountManager.weaponEquipped);

		if (Constants.CurrentGameMode != GameMode.Hardcore)
		{
			comboMult = 1;
		}
		else
		{
			comboMult = 1.5f;
		}
		// The darken plane must exist in the scene under this name.
		comboDarkenPlane = GameObject.Find("darkenPlane");
	}

	private void FixedUpdate()
	{
		// Darkening starts when invulnerable outside debug, or when rising at 35 or more without a
		// dash, dragon or spin.
		if ((Invulnerable && !Constants.DebugMode) || (velocity.magnitude >= 35.0f && velocity.y > 0.0f && !Dashing && !Dragonning && !Spinning))
		{
			comboDarken = true;
		}
		// Pause only sets flags, so FixedUpdate keeps running; this countdown shows ready at 0.5
		// s, set at 1.5 s and go at 2.5 s, then resumes play after 3.5 s.
		if (unPauseTime <= 3.5f && Constants.Paused)
		{
			//	Unpause countdown
			unPauseTime += Time.deltaTime;
			if (unPauseTime > 3.5f) {
				Constants.Paused = false;
				MyCam.Stopped = false;
				Constants.UnPauseSFX();
				Constants.PauseButton.Active = true;
			}
			if (unPauseTime >= 0.5f && unPauseTime < 1f)
			{
				// The text is refreshed every step of its half-second window, but rsgSoundPlayed
				// lets each sound play once.
				if (rsgSoundPlayed == 0) {
					Constants.SFXRSGSource.PlayOneShot(Constants.SFXKoto1);
					rsgSoundPlayed++;
				}
				Constants.PowerupText.DisplayText(PowerupType.ready, null);
			}
			if (unPauseTime >= 1.5f && unPauseTime < 2f)
			{
				if (rsgSoundPlayed == 1) {
					Constants.SFXRSGSource.PlayOneShot(Constants.SFXKoto1);
					rsgSoundPlayed++;
				}
				Constants.PowerupText.DisplayText(PowerupType.set, null);
			}
			if (unPauseTime >= 2.5f && unPauseTime < 3f)
			{
				if (rsgSoundPlayed == 2) {
					Constants.SFXRSGSource.PlayOneShot(Constants.SFXKoto3);
					rsgSoundPlayed++;
				}
				Constants.PowerupText.DisplayText(PowerupType.go, null);
			}
		}
		// Fades the darken plane in just in front of the camera; after 0.25 s the alpha is lerp(0,
		// 0.28, 0.5) = 0.14.
		if (comboDarken) {
			comboDarkenPlane.transform.position = Vector3.right * MyCam.transform.position.x + Vector3.up * MyCam.transform.position.y
				+ Vector3.forward * -1.5f;
			Color tmpColor = Color.black;
			tmpColor.a = Mathf.Lerp(0f, 0.28f, comboDarkenTime/0.5f);
			comboDarkenPlane.renderer.material.SetColor("_TintColor", tmpColor);
			comboDarkenTime += Time.deltaTime;
			if (comboDarkenTime > 0.5f) {
				comboDarkenTime = 0.5f;
			}
			// Darkening stops as soon as speed drops under 30.2, the avatar falls, or
			// invulnerability ends.
			if (velocity.magnitude < 30.2f || velocity.y < 0f || !Invulnerable) {
				comboDarken = false;
			}
		} else {
			// Fades the plane out at the same rate it faded in.
			Color tmpColor = Color.black;
			tmpColor.a = Mathf.Lerp(0f, 0.28f, comboDarkenTime/0.5f);
			comboDarkenPlane.renderer.material.SetColor("_TintColor", tmpColor);
			comboDarkenTime -= Time.deltaTime;
			if (comboDarkenTime < 0f) {
				comboDarkenTime = 0f;
			}
			// Once fully faded the plane is parked at z = -25, and only moved when it is not there
			// already.
			if (comboDarkenTime == 0.0f)
			{
				if (comboDarkenPlane.transform.position.z != -25f) {
					comboDarkenPlane.transform.position = Vector3.right * MyCam.transform.position.x + Vector3.up * MyCam.transform.position.y
						+ Vector3.forward * -25f;
				}
			}
			else
			{
				comboDarkenPlane.transform.position = Vector3.right * MyCam.transform.position.x + Vector3.up * MyCam.transform.position.y
					+ Vector3.forward * -1.5f;
			}
		}
		// Intro sweep: over 3 seconds the camera height is lerped between two heights (reversed in
		// Match, ending near the start height), and the intro ends after 3.5 seconds.
		if (cameraMove)
		{
			PlacementManager.CustomUpdate();
			if (Constants.CurrentGameMode != GameMode.Match)
			{
				MyCam.transform.position = Vector3.up * Mathf.Lerp(120f, 6.235681f, cameraMoveTime/3f) + Vector3.forward * -20.0f;
			}
			else
			{
				MyCam.transform.position = Vector3.up * Mathf.Lerp(6.235681f, MatchInitialHeight + 35 - 4.0f, cameraMoveTime/3f) + Vector3.forward * -20.0f;
			}
			cameraMoveTime += Time.deltaTime;
			if (cameraMoveTime > 3.5f)
			{
				cameraMove = false;
				// Outside debug the run starts only through SetSlice, Boost or Match setup.
				if (Constants.DebugMode)
				{
					started = true;
				}
			}
			if (cameraMoveTime >= 0.5f && cameraMoveTime < 1f)
			{
				if (rsgSoundPlayed == 0) {
					Constants.SFXRSGSource.PlayOneShot(Constants.SFXKoto1);
					rsgSoundPlayed++;
				}
				Constants.PowerupText.DisplayText(PowerupType.ready, null);
			}
			if (cameraMoveTime >= 1.5f && cameraMoveTime < 2f)
			{
				if (rsgSoundPlayed == 1) {
					Constants.SFXRSGSource.PlayOneShot(Constants.SFXKoto1);
					rsgSoundPlayed++;
				}
				Constants.PowerupText.DisplayText(PowerupType.set, null);
			}
			if (cameraMoveTime >= 2.5f && cameraMoveTime < 3f)
			{
				if (rsgSoundPlayed == 2) {
					Constants.SFXRSGSource.PlayOneShot(Constants.SFXKoto3);
					rsgSoundPlayed++;
				}
				Constants.PowerupText.DisplayText(PowerupType.go, null);
			}
		}
		else
		{
			//	Resistance to slight changes in direction because of the 
			//	accelerometer
			if(!tilting && TiltTime <= 0.5f && Constants.pInput.StunTime <= 0.0f){
				TiltTime += Time.deltaTime;
				velocity.x = Mathf.Lerp(tiltAmount, 0, TiltTime * 2);
			}
			float dt = Time.deltaTime;
			if (Constants.CurrentGameMode == GameMode.Match) {
				// After 150 seconds of game time the floor is lerp(-4, -8, 0.5) = -6.
				minVelocity = Mathf.Lerp(matchFallMin, matchFallMax, Mathf.Min(PlacementManager.gameTime / 300.0f, 1.0f));
			}
			// Switches from the whirlwind start sound to its loop once the start clip has had time
			// to finish.
			if (timeSincePlayedWhirlwind >= 0.0f)
			{
				timeSincePlayedWhirlwind += dt;
				if (timeSincePlayedWhirlwind >= Constants.SFXWhirlwind.length) {
					Constants.SFXPowerupSource.PlayOneShot(Constants.SFXWhirlwindLoop);
					Constants.SFXPowerupSource.loop = true;
					timeSincePlayedWhirlwind = -1.0f;
				}
			}
			// Same hand-over for the spin sound on SFXSource.
			if (timeSincePlayedSpin >= 0.0f)
			{
				timeSincePlayedSpin += dt;
				if (timeSincePlayedSpin >= Constants.SFXSpin.length) {
					Constants.SFXSource.PlayOneShot(Constants.SFXSpinLoop);
					Constants.SFXSource.loop = true;
					timeSincePlayedSpin = -1.0f;
				}
			}
			// Setting -1 after expiry keeps the emitters from being switched off again each step.
			if (boostDuration > 0f) {
				boostDuration -= dt;
				if (boostDuration <= 0f) {
					boostObject.transform.GetChild(0).gameObject.GetComponent<ParticleEmitter>().emit = false;
					boostObject.transform.GetChild(1).gameObject.GetComponent<ParticleEmitter>().emit = false;
					boostDuration = -1f;
				}
			}

			// While paused nothing below runs; while Stopped after death the avatar only drifts
			// with its last velocity.
			if (!Constants.Paused)
			{
				if (!Stopped)
				{
					// Hides the tea effect teaEmitTime seconds after the last tea-boosted launch
					// reset the timer.
					currentTeaEmitTime += Time.deltaTime;
					if (currentTeaEmitTime > teaEmitTime) {
						teaObject.active = false;
						for (int i = 0; i < teaObject.transform.childCount; i++) {
							teaObject.transform.GetChild(i).gameObject.active = false;
						}
					}
					// Clears Dashing when the queue has emptied, so movement never steps toward a
					// missing target.
					if (DashVeggies.Count == 0)
					{
						Dashing = false;
					}
					if (PoisonDuration > 0)
					{
						PoisonDuration -= dt;
					}
					// The float icon blinks in its last 2 seconds and is cleared when the time
					// runs out.
					if (floatDuration > 0) {
						floatDuration -= dt;
						if (floatDuration <= 0f) {
							Constants.PowerUpDisplay.leafSet = false;
						}
						if (floatDuration <= 2f && floatDuration > 0f) {
							Constants.PowerUpDisplay.leafBlinking = true;
						}
					} else {
						// Makes sure the leaf loop no longer shows once float has ended.
						if (leafLoopState.weight != 0f) {
							leafLoopState.weight = 0f;
						}
					}
					if (dragonDuration > 0.0f)
					{
						dragonDuration -= dt;
					}
					if (TeaDuration > 0)
					{
						TeaDuration -= dt;
						if (TeaDuration <= 0f) {
							Constants.PowerUpDisplay.teaSet = false;
						}
						if (TeaDuration <= 2f && TeaDuration > 0f) {
							Constants.PowerUpDisplay.teaBlinking = true;
						}
					} else if (teaObject.active) {
						if (Constants.PowerUpDisplay.powerupType == PowerupType.tea && Constants.PowerUpDisplay.powerupUsed) {
							Constants.PowerUpDisplay.SetPUIcon(PowerupType.none, Vector3.zero, 0);
						}
						teaObject.active = false;
						for (int i = 0; i < teaObject.transform.childCount; i++) {
							teaObject.transform.GetChild(i).gameObject.active = false;
						}
					}
					if (CurseDuration > 0)
					{
						CurseDuration -= dt;
					}
					// Post-slice pause: BaseSliceDelay 0.1 gives 0.2 s after plane 1 or 2, 0.3 s
					// after plane 3 and 0.1 s after plane 4.
					if (currentSliceDelay > 0.0f) {
						currentSliceDelay -= dt;

						movement(DashSpeed * 0.05f);
					}
					else
					{
						// Up-left and up-right tilts are skipped in Match, which only uses the
						// forward rotation.
						if (OrientUpLeft && Constants.CurrentGameMode != GameMode.Match)
						{
							transform.rotation = Quaternion.Slerp(transform.rotation, 
							                                      Quaternion.Euler(Vector3.right * -90 + Vector3.up * -90), 
							                                      currentOrientTime/orientTime);
						}
						if (OrientUpRight && Constants.CurrentGameMode != GameMode.Match)
						{
							transform.rotation = Quaternion.Slerp(transform.rotation, 
							                                      Quaternion.Euler(Vector3.right * -90 + Vector3.up * 90), 
							                                      currentOrientTime/orientTime);
						}
						if (OrientForward)
						{
							transform.rotation = Quaternion.Slerp(transform.rotation, 
							                                      Quaternion.Euler(Vector3.right * -90 + Vector3.up * 180), 
							                                      currentOrientTime/orientTime);
						}
						currentOrientTime += dt;
						// After orientTime all three flags clear, whether or not the slerp reached
						// its target.
						if (currentOrientTime >= orientTime)
						{
							OrientUpLeft = false;
							OrientUpRight = false;
							OrientForward = false;
						}
						movement(DashSpeed);
						// Landing out of a fall: the avatar stops falling, so the fall end clip
						// replaces the loop on its layer.
						if (velocity.y >= 0f && falling)
						{
							falling = false;
							animation.Play(fallEndState.name, PlayMode.StopSameLayer);
							currentAnimState = fallEndState;
							animation.Blend(fallEndState.name, 1f, 0.2f);
							animation.Blend(fallLoopState.name, 0f, 0.2f);
						}
						// Outside Match the run ends after dropping DeathRange below the best
						// height or below y = -1; Precision also empties the lives display.
						if (transform.position.y < highestPoint - DeathRange || transform.position.y < -1.0f)
						{
							if (!Dead && Constants.CurrentGameMode != GameMode.Match)
							{
								if (Constants.CurrentGameMode == GameMode.Precision)
								{
									Constants.PDisplay.UpdateLives(0, true);
								}
								Kill(true, 1.0f);
							}
						}
						
						// Match only ends below y = -3.
						if(transform.position.y < -3.0f && Constants.CurrentGameMode == GameMode.Match ){
							Kill(true, 1.0f);
						}
						
					}
					// Camera update follows the avatar's new position.
					MyCam.CustomUpdate();
				}
				else //	Moves at a fast speed when you are dead, before the menu appears
				{
					transform.position += velocity * Time.deltaTime;
				}
				// The best height is tracked even while drifting after death.
				highestPoint = Mathf.Max(highestPoint, transform.position.y);
				//	Points
				if (!Dead && Constants.CurrentGameMode != GameMode.Match)
				{
					PointManager.CurrentAltitude = Mathf.Max(PointManager.CurrentAltitude, transform.position.y);
				}
				if (!Dead && Constants.CurrentGameMode == GameMode.Match)
				{
					PointManager.CurrentAltitude = transform.position.y;
				}
				PlacementManager.CustomUpdate();

				// Keeps the avatar inside x from -6 to 6.
				if (transform.position.x < -6f)
				{
					Vector3 pos = transform.position;
					pos.x = -6f;
					transform.position = pos;
				}
				if (transform.position.x > 6f)
				{
					Vector3 pos = transform.position;
					pos.x = 6f;
					transform.position = pos;
				}
			}
		}
	}

	/// <summary>
	/// Advances the avatar one fixed step; dashSpeed only scales dash steps, the non-dash branch
	/// ignores it.
	/// </summary>
	private void movement(float dashSpeed)
	{
		// Debug mode ignores all input and rises at a constant 4.75 units per second in Hardcore
		// and Precision and 9.5 otherwise; velocity holds that step here.
		if (Constants.DebugMode)
		{
			if (Constants.CurrentGameMode == GameMode.Hardcore || Constants.CurrentGameMode == GameMode.Precision)
				velocity = Vector2.up * 4.75f * Time.deltaTime;
			else
				velocity = Vector2.up * 9.5f * Time.deltaTime;
			transform.position += velocity;
			return;
		}
		if (Dashing)
		{
			if (!Constants.DebugMode)
			{
				// Dashing ends invulnerability outside debug.
				Invulnerable = false;
			}
			if (deathAnim)
			{
				animation.Blend(deathLoopState.name, 0f, 0.2f);
				deathAnim = false;
			}
			// A dash during float ends the leaf animations on both the avatar and the leaf effect.
			if (leafAnimBegun && floatDuration > 0) {
				animation.Play(leafEndState.name);
				animation.Blend(leafEndState.name, 1f, 0.2f);
				currentAnimState = leafEndState;
				leafObject.GetComponentInChildren<Animation>()["end"].wrapMode = WrapMode.Once;
				leafObject.GetComponentInChildren<Animation>().Play("end", PlayMode.StopSameLayer);
				leafObject.GetComponentInChildren<Animation>().Blend("end", 1f, 0f);
				leafObject.GetComponentInChildren<Animation>()["loop"].weight = 0;
				leafObject.GetComponentInChildren<Animation>()["begin"].weight = 0;
				leafLoopState.weight = 0;
				leafAnimBegun = false;
			}
			// Fades the dash clip in only when it is not already showing.
			if (dashState.weight < 0.01f)
				animation.Blend(dashState.name, 1f, 0.2f);
			lastPosition = transform.position;
			// A null head or one no longer active in VeggieManager is dropped and the next veggie
			// becomes the target; at most one stale entry is dropped per step.
			currentVeg = null;
			currentVeg = DashVeggies.Peek();
			if (currentVeg == null)
			{
				DashVeggies.Dequeue();
				if (DashVeggies.Count > 0)
					currentVeg = DashVeggies.Peek();
			}
			else if (!VeggieManager.IsActive(currentVeg.type, currentVeg.PoolPos))
			{
				DashVeggies.Dequeue();
				if (DashVeggies.Count > 0)
					currentVeg = DashVeggies.Peek();
			}
			if (currentVeg != null)
			{
				// Each step moves toward the target by dashSpeed * sqrt(distance); with DashSpeed
				// 0.4 that is 1.6 units at distance 16 and 0.8 at distance 4, so it slows near the
				// target, and without deltaTime its pace follows the fixed step rate.
				acceleration = (currentVeg.transform.position - transform.position).normalized * dashSpeed * Mathf.Sqrt((currentVeg.transform.position - transform.position).magnitude);
				if (!firstOriented)
				{
					transform.LookAt(currentVeg.transform.position);
					firstOriented = true;
				}
			}
			
			// The dash step is the whole velocity; z is zeroed to keep the avatar in its plane.
			velocity = acceleration;
			velocity.z = 0f;
			if(velocity.y > maxVelocity)
				velocity.y = maxVelocity;
			transform.position += velocity;

			//	ANIMATIONS
			//	First we check how far you are from the veggie
			Vector3 distanceVec = transform.position - currentVeg.transform.position;
			// Within 8 units the slice animation is chosen once: the first veggie (queue count
			// equal to comboAmount) uses slice, a middle veggie uses slice2, and the last one
			// depends on the combo size.
			if (distanceVec.magnitude < 8.0f && !currentVegAnimated)
			{
				//	Then we check whether it is the last veggie to be sliced or not
				//	If this is true, then we play the corresponding slice animation
				if (DashVeggies.Count == comboAmount)
				{
					animation.Play(sliceState.name);
					animation.Blend(sliceState.name, 1f, 0.2f);
					currentAnimState = sliceState;
					sliceNum = 1;
					currentVegAnimated = true;
				}
				else if (DashVeggies.Count != 1)
				{
					animation.Play(sliceState2.name);
					animation.Blend(sliceState2.name, 1f, 0.2f);
					currentAnimState = sliceState2;
					// While the whirlwind spins, sliceNum keeps its value because sPlane4 is
					// already active for the whole spin.
					if (!Spinning)
					{
						sliceNum = 2;
					}
					currentVegAnimated = true;
				}
				else
				{
					if (comboAmount < 3)
					{
						animation.Play(sliceState2.name);
						animation.Blend(sliceState2.name, 1f, 0.2f);
						currentAnimState = sliceState2;
						if (!Spinning)
						{
							sliceNum = 2;
						}
						currentVegAnimated = true;
					}
					if (comboAmount > 2 && comboAmount < 5)
					{
						animation.Play(sliceState3.name);
						animation.Blend(sliceState3.name, 1f, 0.2f);
						currentAnimState = sliceState3;
						if (!Spinning)
						{
							sliceNum = 3;
						}
						Constants.SFXSource.PlayOneShot(Constants.SFXJump);
						currentVegAnimated = true;
					}
					if (comboAmount > 4 && comboAmount < 7)
					{
						animation.Play(flipBeginState.name);
						animation.Blend(flipBeginState.name, 1f, 0.2f);
						currentAnimState = flipBeginState;
						if (!Spinning)
						{
							sliceNum = 4;
						}
						Constants.SFXSource.PlayOneShot(Constants.SFXSpin);
						timeSincePlayedSpin = 0.0f;
						currentVegAnimated = true;
						flipping = true;
					}
					if (comboAmount > 6 && !whirlwindCombo)
					{
						animation.Play(spinBeginState.name);
						animation.Blend(spinBeginState.name, 1f, 0.2f);
						currentAnimState = spinBeginState;
						if (!Spinning)
						{
							sliceNum = 4;
						}
						Constants.SFXSource.PlayOneShot(Constants.SFXSpin);
						timeSincePlayedSpin = 0.0f;
						comboSpinning = true;
						currentVegAnimated = true;
					}
				}
			}
			// Placeholder used as lastVegPos when the queue is empty without a cut this step.
			Vector3 vegPos = Vector3.right * -100;
			//	In case you got to do the slice, we slice the veggie
			//	at the head of the queue
			Vector3 dV = transform.position - currentVeg.transform.position;
			// Within 2.4 units the head is cut: the chosen plane flashes, the post-slice delay
			// starts and a random cut sound plays.
			if (dV.magnitude < 2.4f && DashVeggies.Count > 0)
			{
				soundIndex = Random.Range(0, 4);
				
				switch (sliceNum)
				{
				case 1:
					sPlane1.Activate(1);
					currentSliceDelay = BaseSliceDelay * 2;
					sliceNum = -1;
					Constants.SFXCutSource.PlayOneShot(Constants.SFXCuts[soundIndex]);
					break;
				case 2:
					sPlane2.Activate(2);
					currentSliceDelay = BaseSliceDelay * 2;
					sliceNum = -1;
					Constants.SFXCutSource.PlayOneShot(Constants.SFXCuts[soundIndex]);
					break;
				case 3:
					sPlane3.Activate(3);
					currentSliceDelay = BaseSliceDelay * 3;
					sliceNum = -1;
					Constants.SFXCutSource.PlayOneShot(Constants.SFXCuts[soundIndex]);
					break;
				case 4:
					sPlane4.Activate(3);
					currentSliceDelay = BaseSliceDelay * 1;
					sliceNum = -1;
					Constants.SFXCutSource.PlayOneShot(Constants.SFXCuts[soundIndex]);
					break;
				}
				// Spinning plays a second cut sound.
				if (Spinning)
				{
					Constants.SFXCutSource.PlayOneShot(Constants.SFXCuts[soundIndex]);
				}
				//	Points
				if (Constants.CurrentGameMode != GameMode.Match)
				{
					PointManager.CurrentPoints += 50 * PointManager.CurrentHeightMultiplier * PointManager.CurrentChainMultiplier;
				}
				PointManager.VeggiesSliced += 1;
				vegPos = DashVeggies.Peek().transform.position;
				// The head is removed from the queue before the avatar turns toward the next
				// target, or straight up while spinning.
				DashVeggies.Dequeue().Slice();
				currentVegAnimated = false;
				if (DashVeggies.Count > 0)
				{
					if (!Spinning)
						transform.LookAt(DashVeggies.Peek().transform.position);
					else
						transform.LookAt(transform.position + Vector3.up, Vector3.right); 
				}
			}
			
			//	This part here gets run only by the last veggie in the combo 
			//	when it is destroyed
			if (DashVeggies.Count == 0)
			{
				lastVegPos = vegPos;
				//	Depending on the kind of hit (flip or whirlwind), we play
				//	the corresponding end animation
				if (Spinning)
				{
					animation.Play(spinEndState.name);
					animation.Blend(spinEndState.name, 1f, 0.2f);
					currentAnimState = spinEndState;
					sPlane4.Deactivate();
					Spinning = false;
					Constants.SFXPowerupSource.loop = false;
					Constants.SFXPowerupSource.Stop();
					if (whirlwindObject.active) {
						whirlwindObject.active = false;
						Constants.PowerUpDisplay.SetPUIcon(PowerupType.none, Vector3.zero, 0);
						for (int i = 0; i < whirlwindObject.transform.childCount; i++) {
							whirlwindObject.transform.GetChild(i).gameObject.active = false;
						}
					}
				}
				else
				{
					PointManager.HighestCombo = Mathf.Max(PointManager.HighestCombo, comboAmount);
				}
				
				//	In case you've made a combo of three or more, then we use
				//	the combo for the different kind of hits
				if (comboAmount > 2)
				{
					//	In the match mode, combos that are not homogenous don't count
					if (Constants.CurrentGameMode != GameMode.Match || comboHomogenous)
					{
						Constants.CAnnouncer.AnnounceCombo(comboAmount);
						// Normal scoring grows with the square of the combo: 4 veggies give 16 *
						// PointsPerVeggie times both multipliers, and Match leaves out the height
						// multiplier.
						if (Constants.CurrentGameMode != GameMode.Match && !whirlwindCombo)
						{

							PointManager.CurrentPoints += PointManager.PointsPerVeggie * comboAmount * comboAmount 
								* PointManager.CurrentChainMultiplier * PointManager.CurrentHeightMultiplier;
						}
						if (Constants.CurrentGameMode == GameMode.Match)
						{
							PointManager.CurrentPoints += PointManager.PointsPerVeggie * comboAmount * comboAmount 
								* PointManager.CurrentChainMultiplier;
						}
						// A whirlwind scores linearly, comboAmount * PointsPerVeggie * height
						// multiplier.
						if (whirlwindCombo)
						{
							PointManager.CurrentPoints += PointManager.PointsPerVeggie * comboAmount * PointManager.CurrentHeightMultiplier;
						}
						
						PointManager.CurrentCombosInARow += 1;
						if (PointManager.CurrentCombosInARow >= 1)
							Constants.CAnnouncer.AnnounceChain(PointManager.CurrentCombosInARow, (Vector2)MyCam.camera.WorldToScreenPoint(lastVegPos));
					}
				}
				else if (!whirlwindCombo)
				{
					PointManager.MostCombosInARow = Mathf.Max(PointManager.MostCombosInARow, PointManager.CurrentCombosInARow);
					if (PointManager.CurrentCombosInARow > 1) {
						Constants.PowerupText.DisplayText(PowerupType.chainBreak, null);
						Constants.SFXSource.PlayOneShot(Constants.SFXChainBreak);
					}
					PointManager.CurrentCombosInARow = 0;
					Constants.CAnnouncer.AnnounceChain((PointManager.CurrentCombosInARow < 1 ? 1 : PointManager.CurrentCombosInARow), Constants.offScreenPos);
					
				}
				// Combos of 5 or more pause hazard spawning; the non-dash branch resumes it once
				// upward speed falls to 30.5.
				if (comboAmount >= 5)
				{
					if (!whirlwindCombo) {
						comboParticle.active = true;
					}
					//	Stop hazard spawning
					PlacementManager.SpawningHazards = false;
					ItemManager.RemoveOffscreenHazards();
				}
				
				//	Orientation
				if (velocity.x >= 0.0f)
				{
					if (velocity.x >= 0.35f)
					{
						OrientUpRight = true;
						if (Constants.CurrentGameMode == GameMode.Match)
						{
							OrientUpRight = false;
							OrientForward = true;
						}
						currentOrientTime = 0.0f;
					}
					else
					{
						OrientForward = true;
						currentOrientTime = 0.0f;
					}
				}
				else if (velocity.x <= -0.35f)
				{
					OrientUpLeft = true;
					if (Constants.CurrentGameMode == GameMode.Match)
					{
						OrientUpLeft = false;
						OrientForward = true;
					}
					currentOrientTime = 0.0f;
				}
				else
				{
					OrientForward = true;
					currentOrientTime = 0.0f;
				}
				
				// From here velocity becomes a per-second launch velocity for the non-dash branch.
				velocity.x = 0.0f;
				// Launch speed is 12.2 * 1.3^n * comboMult, times the tea coefficient when tea is
				// active and the poison coefficient when poisoned; n = 7 gives 12.2 * 6.275 =
				// 76.55.
				if (PoisonDuration <= 0) {
					// An expired poison effect is hidden at the next launch.
					if (PoisonObject.active) {
						PoisonObject.active = false;
						for (int i = 0; i < PoisonObject.transform.childCount; i++) {
							PoisonObject.transform.GetChild(i).gameObject.active = false;
						}
					}
					if (TeaDuration > 0) {
						// A whirlwind uses exponent 5 + WhirlwindTier - 1 instead of the combo
						// size, so tier 1 gives 12.2 * 3.713 = 45.30 whatever the veggie count.
						if (whirlwindCombo) {
							velocity.y = (teaBaseCoefficient * (comboBaseSpeed 
							                                    * Mathf.Pow(comboExpSpeed, (5 + (AccountManager.WhirlwindTier - 1)))))
								* comboMult;
						}
						else velocity.y = (teaBaseCoefficient * (comboBaseSpeed 
						                                         * Mathf.Pow(comboExpSpeed, comboAmount))) * comboMult;
						// Each tea-boosted launch shows the tea effect and restarts its display
						// timer.
						teaObject.active = true;
						for (int i = 0; i < teaObject.transform.childCount; i++) {
							teaObject.transform.GetChild(i).gameObject.active = true;
						}
						currentTeaEmitTime = 0;
						Constants.SFXPowerupSource.PlayOneShot(Constants.SFXTea);
					}
					else {
						if (whirlwindCombo) {
							velocity.y = (comboBaseSpeed * (Mathf.Pow(comboExpSpeed, (5 + (AccountManager.WhirlwindTier - 1))))) * comboMult;
						}
						else velocity.y = (comboBaseSpeed * (Mathf.Pow(comboExpSpeed, comboAmount))) * comboMult;
					}
				} else {
					if (TeaDuration > 0) {
						if (whirlwindCombo) {
							velocity.y = (poisonCoefficient * teaBaseCoefficient * (comboBaseSpeed 
							                                                        * Mathf.Pow(comboExpSpeed, (5 + (AccountManager.WhirlwindTier - 1))))) * comboMult;
						}
						else velocity.y = (poisonCoefficient * teaBaseCoefficient * (comboBaseSpeed 
						                                                             * Mathf.Pow(comboExpSpeed, comboAmount))) * comboMult;
						teaObject.active = true;
						for (int i = 0; i < teaObject.transform.childCount; i++) {
							teaObject.transform.GetChild(i).gameObject.active = true;
						}
						currentTeaEmitTime = 0;
						Constants.SFXPowerupSource.PlayOneShot(Constants.SFXTea);
					}
					else {
						if (whirlwindCombo) {
							velocity.y = (poisonCoefficient * (comboBaseSpeed * (Mathf.Pow(comboExpSpeed, (5 + (AccountManager.WhirlwindTier - 1)))))) * comboMult;
						}
						else velocity.y = (poisonCoefficient * (comboBaseSpeed * (Mathf.Pow(comboExpSpeed, comboAmount)))) * comboMult;
					}
				}
				
				velocity.z = 0f;
				
				// Resets the per-dash state; returning skips nothing else, but keeps this step
				// from moving further.
				firstOriented = false;
				
				Dashing = false;
				whirlwindCombo = false;
				
				DashVeggies.Clear();
				return;
			}
		}
		else
		{
			// Fades the dash clip out once free flight resumes.
			if (dashState.weight > 0.9f)
			{
				animation.Blend(dashState.name, 0f, 0.2f);
			}

			// Dragon flight keeps the y speed from StartDragon without gravity, and the
			// accelerometer sets x: Input.acceleration.y * -23 * AccelerometerDirection.
			if (dragonDuration > 0f)
			{
				tilting = true;
				if (velocity.y > maxVelocity)
					velocity.y = maxVelocity;
				velocity.x = Input.acceleration.y * -23f * Constants.AccelerometerDirection;
				transform.position += velocity * Time.deltaTime;
			}
			else
			{
				if (started)
				{
					//	Gravity stuff
					if (CurseDuration > 0) {
						if (Constants.CurrentGameMode != GameMode.Hardcore)
							velocity += gravity * gravMultiplier;
						else velocity += (gravity * gravMultiplier) * 2f;
					}
					else {
						// An expired curse hides its effect here.
						if (oniObject.active) {
							oniObject.active = false;
							for (int i = 0; i < oniObject.transform.childCount; i++) {
								oniObject.transform.GetChild(i).gameObject.active = false;
							}
						}
						// Near the apex (y speed between -3 and 3) gravity is cut to 1/2.5, so
						// with gravity.y -9.81 a step adds -3.924 instead of -9.81; Hardcore
						// doubles normal gravity and the reduced gravity on the way down.
						if (Constants.CurrentGameMode != GameMode.Hardcore) {
							if (velocity.y < 3f && velocity.y > -3f) {
								velocity += Vector3.up * (gravity.y / 2.5f);
							}
							else velocity += gravity;
						}
						else {
							if (velocity.y < 3f && velocity.y > -3f) {
								if (velocity.y < 0f) {
									velocity += Vector3.up * ((gravity.y * 2f) / 2.5f);
								}
								else {
									velocity += Vector3.up * (gravity.y / 2.5f);
								}
							}
							else velocity += gravity * 2f;
						}
					}
					velocity.z = 0f;
					
					if (velocity.y > maxVelocity)
						velocity.y = maxVelocity;
				
					// Float raises the y speed to floatMinVelocity whenever it is lower and sways
					// the avatar sideways; the leaf begin plays when the floor first applies.
					if (floatDuration > 0) {
						if (velocity.y < floatMinVelocity) {
							velocity.y = floatMinVelocity;
							transform.position = transform.position + Vector3.right * Mathf.Cos(floatDuration * floatXTimeDilation) * floatXRangeCoeff * Time.deltaTime;
							if (!leafAnimBegun) {
								animation.Play(leafBeginState.name);
								animation.Blend(leafBeginState.name, 1f, 0.2f);
								currentAnimState = leafBeginState;
								leafObject.GetComponentInChildren<Animation>()["begin"].wrapMode = WrapMode.Once;
								leafObject.GetComponentInChildren<Animation>().Play("begin");
								leafObject.GetComponentInChildren<Animation>().Blend("begin", 1f, 0.2f);
								leafAnimBegun = true;
								Constants.SFXPowerupSource.PlayOneShot(Constants.SFXLeaf);
							}
						}
						else {
							if (leafAnimBegun) {
								animation.Play(leafEndState.name);
								animation.Blend(leafEndState.name, 1f, 0.2f);
								currentAnimState = leafEndState;
								leafObject.GetComponentInChildren<Animation>()["end"].wrapMode = WrapMode.Once;
								leafObject.GetComponentInChildren<Animation>().Play("end", PlayMode.StopSameLayer);
								leafObject.GetComponentInChildren<Animation>().Blend("end", 1f, 0f);
								leafObject.GetComponentInChildren<Animation>()["loop"].weight = 0;
								leafObject.GetComponentInChildren<Animation>()["begin"].weight = 0;
								leafLoopState.weight = 0;
								leafAnimBegun = false;
							}
						}
						// Invulnerable behaviour
						if (velocity.y < 0 && !Constants.DebugMode)
						{
							Invulnerable = false;
						}

						// Tilt control applies after a combo of more than 5 while rising above 1,
						// or while invulnerable; when it ends the last x speed is saved for
						// easing.
						if ((comboAmount > 5 && velocity.y > 1f) || Invulnerable) {
							tilting = true;
							velocity.x = Input.acceleration.y * -23f * Constants.AccelerometerDirection;
						}
						else if (tilting && !Dragonning && Constants.pInput.StunTime <= 0f) {
							tilting = false;
							TiltTime = 0f;
							tiltAmount = velocity.x;
						}
						
						transform.position += velocity * Time.deltaTime;
					}
					else
					{
						// Float has ended, so the leaf effect and its children are hidden.
						if (leafObject.active) {
							leafObject.active = false;
							for (int i = 0; i < leafObject.transform.childCount; i++) {
								leafObject.transform.GetChild(i).gameObject.active = false;
								for (int j = 0; j < leafObject.transform.GetChild(i).childCount; j++) {
									leafObject.transform.GetChild(i).GetChild(j).gameObject.active = false;
								}
							}
						}

						// The fall begin clip starts once when the avatar begins falling.
						if (velocity.y < 0)
						{
							if (!falling)
							{
								animation.Play(fallBeginState.name);
								animation.Blend(fallBeginState.name, 1f, 0.5f);
								currentAnimState = fallBeginState;
							}
							falling = true;
							// Invulnerable behaviour
							if (!Constants.DebugMode) {
								Invulnerable = false;
							}
						}

						// Caps falling speed at minVelocity.
						if (velocity.y < minVelocity) {
							velocity.y = minVelocity;
						}

						if ((comboAmount > 5 && velocity.y > 1f) || Invulnerable) {
							tilting = true;
							velocity.x = Input.acceleration.y * -23f * Constants.AccelerometerDirection;
						}
						else if (tilting && !Dragonning && Constants.pInput.StunTime <= 0f) {
							tilting = false;
							TiltTime = 0f;
							tiltAmount = velocity.x;
						}
						// A dead avatar keeps moving only while within 20 units of the camera.
						if ((transform.position - MyCam.transform.position).magnitude < 20f || !Dead)
							transform.position += velocity * Time.deltaTime;
					}
					
					//		Points
					if (velocity.y <= 0f)
					{
						PointManager.HighestAltitude = Mathf.Max(PointManager.HighestAltitude, transform.position.y);
					}
					
					//	Stop special attacks at a certain y-velocity (max amount of veggie combos)
					if (velocity.y < 15.5f)
					{
						comboParticle.active = false;
						if (flipping)
						{
							flipping = false;
							animation.Play(flipEndState.name, PlayMode.StopSameLayer);
							animation.Blend(flipEndState.name, 1f, 0.2f);
							currentAnimState = flipEndState;
							if (sPlane4.Activated) {
								sPlane4.Deactivate();
							}
							Constants.SFXSource.loop = false;
						}
						if (comboSpinning)
						{
							animation.Play(spinEndState.name);
							animation.Blend(spinEndState.name, 1f, 0.2f);
							currentAnimState = spinEndState;
							if (sPlane4.Activated) {
								sPlane4.Deactivate();
							}
							comboSpinning = false;
							Constants.SFXSource.loop = false;
						}
					}
					// The dragon icon blinks once upward speed has fallen to 80.5.
					if (velocity.y <= 80.5f && Dragonning)
					{
						Constants.PowerUpDisplay.Blinking = true;
					}
					//	Once you are falling, you can go ahead with the placement of
					//	veggies and hazards
					if (velocity.y <= 30.5f)
					{
						if(!PlacementManager.SpawningHazards){
							PlacementManager.nextHazardHeight = MyCam.transform.position.y + 19.0f;
						}
						PlacementManager.SpawningHazards = true;
						// Dragon flight ends: tilt easing starts, the effect and icon are cleared,
						// the dragon combo is scored and Dragonning is reset.
						if (Dragonning)
						{
							if (tilting) {
								tilting = false;
								TiltTime = 0f;
								tiltAmount = velocity.x;
							}
							MyCam.LastIdleTime = Time.time;
							dragonObject.active = false;
							for (int i = 0; i < dragonObject.transform.childCount; i++) {
								dragonObject.transform.GetChild(i).gameObject.active = false;
								for (int j = 0; j < dragonObject.transform.GetChild(i).childCount; j++) {
									dragonObject.transform.GetChild(i).GetChild(j).gameObject.active = false;
								}
							}
							animation.Play(dragonEndState.name, PlayMode.StopSameLayer);
							animation.Blend(dragonEndState.name, 1f, 0.2f);
							currentAnimState = dragonEndState;
							if (Constants.PowerUpDisplay.powerupType == PowerupType.dragon && Constants.PowerUpDisplay.powerupUsed) {
								Constants.PowerUpDisplay.SetPUIcon(PowerupType.none, Vector3.zero, 0f);
								Constants.PowerUpDisplay.Blinking = false;
							}
							ProcessDragonCombo();
							Dragonning = false;
						}
					}
					else
					{
						// While rising faster than 30.5 the jump clip is faded in.
						if (jumpState.weight < 0.1f)
							animation.Blend(jumpState.name, 1f, 0.2f);
						currentAnimState = jumpState;
					}
					
					// Rising again ends the death loop from a bomb or shuriken hit.
					if (velocity.y > 0f && deathAnim)
					{
						animation.Blend(deathLoopState.name, 0.0f, 0.2f);
						deathAnim = false;
					}
				}
				else
				{
					// Before start the avatar stays still.
					velocity = Vector3.zero;
				}
			}
		}
	}
	
	/// <summary>
	/// Turns PlayerInput.VeggieHits into a dash; ignored while the whirlwind spins so its queue is
	/// not replaced.
	/// </summary>
	public void SetSlice ()
	{
		if (!Spinning)
		{
			if (!started)
			{
				started = true;
			}
			// Any veggies left from an unfinished dash are deselected before the new hits are
			// queued in order.
			while (DashVeggies.Count != 0)
			{
				DashVeggies.Dequeue().Deselect();
			}
			
			while (pI.VeggieHits.Count > 0)
			{
				DashVeggies.Enqueue(pI.VeggieHits.Dequeue());
			}
			
			
			// Requires at least one queued veggie, since the first element is read
			// unconditionally.
			Veggie[] dashed = new Veggie[DashVeggies.Count];
			DashVeggies.CopyTo(dashed, 0);
			VeggieType firstType = dashed[0].type;
			// A differing type before the last veggie makes the combo mixed; the last veggie alone
			// may differ and still count as homogenous, except in Samurai.
			for (int i = 0; i < dashed.Length; i++) {
				//	No need of further checking if you even get to a single
				//	different veggie type
				//	Optimized for those long combos
				if (dashed[i].type != firstType && i < dashed.Length - 1) {
					comboHomogenous = false;
					break;
				}
				if (i == (dashed.Length - 1)) {
					//	No checking for the last veggie
					comboHomogenous = true;
					// In Match a differing last veggie is removed from both queues; types A, A, B
					// leave 2 veggies, so no dash happens, while A, A, A, B still dashes 3.
					if (dashed[i].type != firstType && Constants.CurrentGameMode == GameMode.Match) {
						//	Last and different veggie type
						//	Delete it
						RemoveVeggie(dashed[i].PoolPos, dashed[i].type);
					}
					if (Constants.CurrentGameMode == GameMode.Samurai && (dashed[i].type != firstType)) {
						comboHomogenous = false;
					}
				}
			}
			if (comboHomogenous && DashVeggies.Count > 2) {
				PointManager.HighestHomogenousCombo = Mathf.Max(PointManager.HighestHomogenousCombo, DashVeggies.Count);
			}
			//	In the Match mode only homogenous combos of at least
			//	three veggies are dashed
			if ((comboHomogenous && DashVeggies.Count > 2) || Constants.CurrentGameMode != GameMode.Match)
			{
				
				Dashing = true;
				comboAmount = DashVeggies.Count;
				
				idleState.weight = 0f;
				jumpState.weight = 1f;
				
				// Picks one of two swoosh clips and plays it with a delay.
				soundIndex = Random.Range(0, 2);
				Constants.SFXSwooshSource.clip = Constants.SFXSwooshes[soundIndex];
				Constants.SFXSwooshSource.Play(1470);
			}
			else //	If the combo is less than 3. In case it is 1+, we break the chain
			{
				// A rejected Match selection breaks the chain if a dash happened before, then
				// deselects and discards every hit.
				if (comboAmount > 0)
				{
					PointManager.MostCombosInARow = Mathf.Max(PointManager.MostCombosInARow, PointManager.CurrentCombosInARow);
					if (PointManager.CurrentCombosInARow > 1) {
						Constants.PowerupText.DisplayText(PowerupType.chainBreak, null);
						Constants.SFXSource.PlayOneShot(Constants.SFXChainBreak);
					}
					PointManager.CurrentCombosInARow = 0;
					Constants.CAnnouncer.AnnounceChain((PointManager.CurrentCombosInARow < 1 ? 1 : PointManager.CurrentCombosInARow), Constants.offScreenPos);
					
				}
				
				for (int i = 0; i < dashed.Length; i++)
				{
					dashed[i].Deselect();
				}
				DashVeggies.Clear();
				pI.VeggieHits.Clear();
			}
		}
	}
	
	/// <summary>
	/// Cancels any dash or whirlwind: the spin and its effect end, every queued veggie is
	/// deselected and comboAmount is reset; the power-ups call it before taking over velocity.
	/// </summary>
	public void EndDash ()
	{
		if (Spinning)
		{
			animation.Play(spinEndState.name);
			animation.Blend(spinEndState.name, 1f, 0.2f);
			currentAnimState = spinEndState;
			
			sPlane4.Deactivate();
			Spinning = false;
			if (whirlwindObject.active) {
				whirlwindObject.active = false;
				for (int i = 0; i < whirlwindObject.transform.childCount; i++) {
					whirlwindObject.transform.GetChild(i).gameObject.active = false;
				}
				if (Constants.PowerUpDisplay.powerupType == PowerupType.whirlwind && Constants.PowerUpDisplay.powerupUsed) {
					Constants.PowerUpDisplay.SetPUIcon(PowerupType.none, Vector3.zero, 0);
				}
			}
		}
		Dashing = false;
		while (DashVeggies.Count != 0)
		{
			// Null entries, for example from a removed veggie, are skipped.
			Veggie veg = DashVeggies.Dequeue();
			if (veg != null) {
				veg.Deselect();
			}
		}
		comboAmount = 0;
	}
	
	/// <summary>
	/// Starts dragon flight: hazards stop, the dash ends, velocity is set straight up to upForce
	/// and dragonDuration makes movement skip gravity until it runs out.
	/// </summary>
	public void StartDragon(float upForce, float duration)
	{
		PlacementManager.SpawningHazards = false;
		ItemManager.RemoveOffscreenHazards();
		Constants.SFXPowerupSource.PlayOneShot(Constants.SFXDragon);
		transform.LookAt(transform.position + Vector3.up, Vector3.right);
		OrientUpLeft = false;
		Dragonning = true;
		EndDash();
		// The slerp factor is whatever currentOrientTime / orientTime holds at this moment.
		transform.rotation = Quaternion.Slerp(transform.rotation, 
		                                      Quaternion.Euler(Vector3.right * -90 + Vector3.up * 90), 
		                                      currentOrientTime/orientTime);
		velocity = Vector3.up * upForce;
		dragonDuration = duration;
		
		
		// Shows the dragon effect three levels deep, matching how it is hidden.
		dragonObject.active = true;
		for (int i = 0; i < dragonObject.transform.childCount; i++) {
			dragonObject.transform.GetChild(i).gameObject.active = true;
			for (int j = 0; j < dragonObject.transform.GetChild(i).childCount; j++) {
				dragonObject.transform.GetChild(i).GetChild(j).gameObject.active = true;
			}
		}
		
		animation.Play(dragonBeginState.name);
		animation.Blend(dragonBeginState.name, 1f, 0.2f);
		currentAnimState = dragonBeginState;
	}
	
	/// <summary>
	/// Pauses by flags only, halves the music and opens the pause menu; FixedUpdate stops moving
	/// the avatar while Constants.Paused is set.
	/// </summary>
	public void Pause()
	{
		Constants.Paused = true;
		MyCam.Stopped = true;
		Constants.PauseButton.Active = false;
		//	Music
		Constants.MusicSource.volume = Constants.MusicVolume*0.5f;
		//	Pause sound effects
		Constants.PauseSFX();
		
		// When the recorded state is not the default clip it is replaced by the jump or fall loop,
		// chosen by the direction of travel.
		if (currentAnimState.clip != gameObject.animation.clip)
		{
			if (velocity.y > 0f)
			{
				currentAnimState = jumpState;
			}
			else
			{
				currentAnimState = fallLoopState;
			}
		}
		// Saves the clip time so UnPause can resume from it after all animation is stopped.
		currentAnimTime = currentAnimState.time;
		gameObject.animation.Stop();
		new GameObject().AddComponent<MenuPause>();
	}
	
	/// <summary>
	/// Starts the unpause countdown; Constants.Paused stays set until FixedUpdate clears it 3.5
	/// seconds later.
	/// </summary>
	public void UnPause()
	{
		rsgSoundPlayed = 0;
		unPauseTime = 0f;
		//	Music
		Constants.MusicSource.volume = Constants.MusicVolume;
		//	Animations
		if (!started){
			currentAnimState = idleState;
		}
		// Resumes the saved clip at its saved time, or the idle clip if the run never started.
		gameObject.animation[currentAnimState.clip.name].time = currentAnimTime;
		gameObject.animation.Play(currentAnimState.clip.name);

	}
	
	/// <summary>
	/// A pending selection outside Precision saves the avatar: outside Match it is dashed instead
	/// of dying, in Match it is discarded; either way no death happens on this call.
	/// </summary>
	public void Kill(bool playSound, float delay = 1.0f)
	{
		if (pI.VeggieHits.Count > 0 && Constants.CurrentGameMode != GameMode.Precision)
		{
			if (Constants.CurrentGameMode != GameMode.Match)
			{
				SetSlice();
				pI.VeggieHits.Clear();
				return;
			}
			DashVeggies.Clear();
			pI.VeggieHits.Clear();
			return;
		}
		// Starts the death sequence once, recording the game time; FreePlay never dies.
		if (!Killing & Constants.CurrentGameMode != GameMode.FreePlay)
		{
			DeathTime = PlacementManager.gameTime;
			StartCoroutine( KillCoroutine(playSound, delay));
		}
		// FreePlay replaces death with a boost and places the next veggies at least 20 above the
		// camera.
		if (Constants.CurrentGameMode == GameMode.FreePlay)
		{
			PlacementManager.nextVeggieHeightMin = MyCam.transform.position.y + 20.0f;
			Boost(true, 8);
		}
	}
	
	/// <summary>
	/// Death sequence: icons are cleared and the sound optionally plays after 0.2 s, then Dead and
	/// Stopped make FixedUpdate drift the avatar while the menu waits for delay seconds.
	/// </summary>
	public System.Collections.IEnumerator KillCoroutine(bool playSound, float delay)
	{
		Killing = true;
		Constants.PowerUpDisplay.RemoveIcons();
		if(playSound){
			yield return new WaitForSeconds(0.2f);
			Constants.SFXSource.PlayOneShot(Constants.SFXDeath);
		}
		// A chain above 2 is recorded as the best chain and its announcement is reset.
		if (PointManager.CurrentCombosInARow > 2) {
			Constants.CAnnouncer.AnnounceChain(0, Constants.offScreenPos);
			PointManager.MostCombosInARow = Mathf.Max(PointManager.MostCombosInARow, PointManager.CurrentCombosInARow);
		}
		if (!ChanceToken)
		{
			Dead = true;
			MyCam.Stopped = true;
			Stopped = true;

			yield return new WaitForSeconds(delay);
			new GameObject().AddComponent<MenuDeath>();
		}
		else
		{
			Dead = true;
			MyCam.Stopped = true;
			Stopped = true;
			ChanceToken = false;
			Constants.PowerUpDisplay.RemoveScratchIcon();

			yield return new WaitForSeconds(delay);
			MenuChance chanceMenu = new GameObject().AddComponent<MenuChance>();
			chanceMenu.player = this;
		}
	}
	
	/// <summary>
	/// Starts float; movement holds the y speed at minVel or above until duration runs out, and
	/// FixedUpdate blinks the icon in the last 2 seconds.
	/// </summary>
	public void StartFloat(float minVel, float duration)
	{
		floatDuration = duration;
		floatMinVelocity = minVel;
		
		leafObject.active = true;
		for (int i = 0; i < leafObject.transform.childCount; i++) {
			leafObject.transform.GetChild(i).gameObject.active = true;
			for (int j = 0; j < leafObject.transform.GetChild(i).childCount; j++) {
				leafObject.transform.GetChild(i).GetChild(j).gameObject.active = true;
			}
		}
	}


	
	/// <summary>
	/// Starts poison; coefficient scales every launch until duration runs out, and the effect is
	/// hidden at the first launch after that.
	/// </summary>
	public void StartPoison(float coefficient, float duration)
	{
		PoisonDuration = duration;
		poisonCoefficient = coefficient;
		Constants.SFXPowerupSource.PlayOneShot(Constants.SFXPoison);
		Constants.SFXHazardSource.PlayOneShot(Constants.SFXPoisonBreak);
		
		PoisonObject.active = true;
		for (int i = 0; i < PoisonObject.transform.childCount; i++) {
			PoisonObject.transform.GetChild(i).gameObject.active = true;
		}
	}

	/// <summary>
	/// Tea shows no effect here; each launch while TeaDuration is positive is scaled by
	/// baseCoefficient and shows the tea effect.
	/// </summary>
	public void DrinkTea(float baseCoefficient, float duration)
	{
		teaBaseCoefficient = baseCoefficient;
		TeaDuration = duration;
	}
	
	/// <summary>
	/// Builds a whirlwind dash from every active veggie between the avatar's height and distance
	/// above it, nearest first, with sPlane4 active and the spin playing for the whole combo.
	/// </summary>
	public void StartWhirlwind(float distance)
	{
		PlacementManager.SpawningHazards = false;
		ItemManager.RemoveOffscreenHazards();
		EndDash();
		Constants.SFXPowerupSource.PlayOneShot(Constants.SFXWhirlwind);
		timeSincePlayedWhirlwind = 0.0f;
		
		DashVeggies.Clear();
		List<Veggie> vegList = new List<Veggie>();
		Veggie[] vegArray = VeggieManager.GetActiveVeggies(transform.position.y, transform.position.y + distance);
		for (int i = 0; i < vegArray.Length; i++)
		{
			vegList.Add(vegArray[i]);
		}
		// Sorting nearest first keeps the dash from crossing back over veggies it has already
		// passed.
		vegList.Sort(vegCompare);
		for (int i = 0; i < vegList.Count; i++) {
			DashVeggies.Enqueue(vegList[i]);
		}
		Dashing = true;
		comboAmount = vegList.Count;
		
		whirlwindObject.active = true;
		for (int i = 0; i < whirlwindObject.transform.childCount; i++) {
			whirlwindObject.transform.GetChild(i).gameObject.active = true;
		}

		animation.Play(spinBeginState.name);
		animation.Blend(spinBeginState.name, 1f, 0.2f);
		currentAnimState = spinBeginState;
		sPlane4.Activate(4);
		Spinning = true;
		whirlwindCombo = true;
	}
	
	/// <summary>
	/// Orders veggies by distance from the avatar, nearest first.
	/// </summary>
	private int vegCompare(Veggie veg1, Veggie veg2)
	{
		Vector3 dif = veg1.transform.position - transform.position;
		return dif.magnitude.CompareTo((veg2.transform.position - transform.position).magnitude);
	}
	
	/// <summary>
	/// Starts the curse; movement scales gravity by multiplier while CurseDuration is positive and
	/// hides the effect afterwards.
	/// </summary>
	public void StartCurse(float multiplier, float duration)
	{
		CurseDuration = duration;
		gravMultiplier = multiplier;
		
		oniObject.active = true;
		for (int i = 0; i < oniObject.transform.childCount; i++) {
			oniObject.transform.GetChild(i).gameObject.active = true;
		}
	}
	
	/// <summary>
	/// Ends any dash, sets y speed to downForce, faces up and plays the death clip, which loops
	/// until the avatar rises again.
	/// </summary>
	public void Shuriken (float downForce)
	{
		EndDash();
		velocity.y = downForce;
		transform.LookAt(transform.position + Vector3.up, Vector3.right);
		animation.Play(deathBeginState.name);
		animation.Blend(deathBeginState.name, 1f, 0.2f);
		currentAnimState = deathBeginState;
	}
	
	/// <summary>
	/// Outside Precision a bomb knocks the avatar away from pos with speed force (three times in
	/// Hardcore) and stuns tilt control for 0.4 s.
	/// </summary>
	public void Bomb(Vector3 pos, float force)
	{
		//	Check if it is not precision mode
		if (Constants.CurrentGameMode != GameMode.Precision)
		{
			comboParticle.active = false;
			EndDash();
			while (pI.VeggieHits.Count > 0) {
				pI.VeggieHits.Dequeue().Deselect();
			}
			Vector3 effectVelocity;
			if (Constants.CurrentGameMode != GameMode.Hardcore)
			{
				effectVelocity = (transform.position - pos).normalized * force;
			}
			else
			{
				effectVelocity = (transform.position - pos).normalized * force * 3f;
			}
			transform.LookAt(transform.position + Vector3.up, Vector3.right);
			// An upward push is replaced by a fixed downward one; for a bomb straight below with
			// force 10 the push (0, 10) becomes (0, -7).
			if (effectVelocity.y > 0f)
			{
				if (Constants.CurrentGameMode != GameMode.Hardcore)
				{
					effectVelocity.y = -7f;
				}
				else
				{
					effectVelocity.y = -21f;
				}
			}
			
			velocity += effectVelocity;
			Constants.pInput.StunTime = 0.4f;
			
			animation.Play(deathBeginState.name);
			animation.Blend(deathBeginState.name, 1f, 0.2f);
			currentAnimState = deathBeginState;
		}
		else
		{
			//	We remove one heart
			if (velocity.y > 30f)
				return;
			lives--;
			Constants.PDisplay.UpdateLives(lives, true);
			
			if(lives == 0)
			{
				EndDash();
				velocity.y = -21f;
				Kill(true, 1.0f);
			}
		}
	}
	
	/// <summary>
	/// The start methods are called by the animation events added in Start by name; renaming them
	/// breaks the begin-to-loop hand-over.
	/// </summary>
	private void startSpinLoop()
	{
		animation.Play(spinLoopState.name);
		currentAnimState = spinLoopState;
	}
	
	private void startFlipLoop()
	{
		// Hides sPlane4 when the flip loop starts.
		sPlane4.Deactivate();
		animation.Play(flipLoopState.name);
		currentAnimState = flipLoopState;
	}
	
	private void startLeafLoop()
	{
		animation.Play(leafLoopState.name);
		currentAnimState = leafLoopState;
		// The leaf effect switches to its own loop with the avatar.
		leafObject.GetComponentInChildren<Animation>().Play("loop");
		leafObject.GetComponentInChildren<Animation>().Blend("loop", 1f, 0.2f);
	}

	private void startFallLoop()
	{
		animation.Play(fallLoopState.name);
		currentAnimState = fallLoopState;
	}
	
	private void startDragonLoop()
	{
		animation.Play(dragonLoopState.name);
		currentAnimState = dragonLoopState;
	}
	
	private void startDeathLoop()
	{
		animation.Play(deathLoopState.name);
		animation.Blend(deathLoopState.name, 1f, 0.2f);
		currentAnimState = deathLoopState;
		// Marks the death loop as showing so rising or dashing can fade it out.
		deathAnim = true;
	}
	
	/// <summary>
	/// Runs after the movement of this frame, so the effects sit on the avatar's final position
	/// with their fixed offsets.
	/// </summary>
	private void LateUpdate()
	{
		dragonObject.transform.position = transform.position + Vector3.up*5;
		teaObject.transform.position = transform.position;
		leafObject.transform.position = transform.position + Vector3.back + Vector3.up + Vector3.right;
		whirlwindObject.transform.position = transform.position;
		PoisonObject.transform.position = transform.position;
		oniObject.transform.position = transform.position;
		comboParticle.transform.position = transform.position + Vector3.up*10f + Vector3.forward*-1.5f;
		boostObject.transform.position = transform.position + Vector3.up*20f;
	}
	
	private void OnApplicationPause(bool pause)
	{
		// Going to the background pauses the game unless it is already paused or the avatar is
		// dead.
		if (pause && !Constants.Paused && !Dead)
		{
			Pause();
		}
	}
	
	private void OnApplicationFocus(bool focus)
	{
	}

	/// <summary>
	/// Starts the run if needed, ends any dash and launches as if a combo of boostStrength had been
	/// cut: the default 8 gives 12.2 * 8.157 = 99.52, or 149.28 in Hardcore, and the avatar stays
	/// invulnerable until it falls.
	/// </summary>
	public void Boost(bool playSound, int boostStrength = 8) {

		started = true;
		if (playSound)
		{
			Constants.SFXPowerupSource.PlayOneShot(Constants.SFXBoost);
		}
		EndDash();
		velocity.y = (comboBaseSpeed * (Mathf.Pow(comboExpSpeed, boostStrength))) * comboMult;
		Invulnerable = true;
	}

	/// <summary>
	/// Removes the first veggie matching poolPos and type from DashVeggies (deselecting it) and
	/// from VeggieHits, rebuilding both queues in their order.
	/// </summary>
	public void RemoveVeggie(int poolPos, VeggieType type) {
		bool removed = false;
		Veggie[] tmpArray = new Veggie[DashVeggies.Count];
		DashVeggies.CopyTo(tmpArray, 0);
		//	Remove by setting to null
		for (int i = 0; i < tmpArray.Length; i++) {
			if (tmpArray[i] != null && tmpArray[i].PoolPos == poolPos && tmpArray[i].type == type) {
				tmpArray[i].Deselect();
				tmpArray.SetValue(null, i);
				removed = true;
				break;
			}
		}
		//	Turn array into queue again
		if (removed) {
			DashVeggies.Clear();
			for (int i = 0; i < tmpArray.Length; i++) {
				if (tmpArray[i] != null) {
					DashVeggies.Enqueue(tmpArray[i]);
				}
			}
			// Clears the current target if it was the removed veggie, so the next dash step reads
			// the new head.
			if (currentVeg != null && currentVeg.PoolPos == poolPos && currentVeg.type == type) {
				currentVeg = null;
			}
			//	Update combo
			comboAmount = comboAmount - 1;
		}
		//	Delete from veggie list as well
		removed = false;
		// The hit queue entry is dropped without deselecting, since the same veggie was already
		// deselected if it was in the dash queue.
		tmpArray = new Veggie[pI.VeggieHits.Count];
		pI.VeggieHits.CopyTo(tmpArray, 0);
		//	Remove by setting to null
		for (int i = 0; i < tmpArray.Length; i++) {
			if (tmpArray[i] != null && tmpArray[i].PoolPos == poolPos && tmpArray[i].type == type) {
				tmpArray.SetValue(null, i);
				removed = true;
				break;
			}
		}
		//	Turn array into queue again
		if (removed) {
			pI.VeggieHits.Clear();
			for (int i = 0; i < tmpArray.Length; i++) {
				if (tmpArray[i] != null) {
					pI.VeggieHits.Enqueue(tmpArray[i]);
				}
			}
		}
	}

	/// <summary>
	/// Scores dragon cuts linearly, DragonCombo * PointsPerVeggie * height multiplier, announces
	/// them and resets the count.
	/// </summary>
	public void ProcessDragonCombo() {
		Constants.CAnnouncer.AnnounceCombo(DragonCombo);
		PointManager.CurrentPoints += PointManager.PointsPerVeggie * DragonCombo * PointManager.CurrentHeightMultiplier;
		DragonCombo = 0;
	}

	/// <summary>
	/// Scores a whirlwind combo linearly, like the whirlwind branch of the combo end, announces it
	/// and resets comboAmount.
	/// </summary>
	public void ProcessWhirlwindCombo() {
		//	Points
		Constants.CAnnouncer.AnnounceCombo(comboAmount);
		
		PointManager.CurrentPoints += PointManager.PointsPerVeggie * comboAmount * PointManager.CurrentHeightMultiplier;
		comboAmount = 0;
	}
}
}
