/*
 * Runs one enemy robot on screen, with its health, kill reward, entry and exit motion, attack
 * rolls and animator triggers. Awake caches the first child, which is the visible model; Init then
 * sets stats by robot type, picks an entry side and starts attack timing. Update does the
 * per-frame motion while isRobotAttached is true. DeInit starts the exit, and Update then hides
 * the model and detaches the robot when the exit is done. The is...Assigned flags and the animator
 * state together decide whether a hit reaction may interrupt the current animation.
 */
using UnityEngine;
using System.Collections;

public class Robot : MonoBehaviour {

	private const float rotationAmount = 3.5f;
	public RobotsManager.ROBOT_TYPE robotType;

	Animator animator;

	private string currentHeath_String;
	private IronGiant.BigInteger currentKillReward_BigInteger;
	private IronGiant.BigInteger currentHeath_BigInteger,originalHealth_BigInteger;
	private BigNumbers.BigNumber originalHealth_BigNumber;

	public RobotsManager.ROBOT_ID id;
	private string title;
	private int unlockAtLevel;
	private bool isRobotAttached;
	
	Transform myTransorm;
	GameObject attachedRobot;
	bool isDying;
	float dyingAngle;
	bool isAppearing;
	bool removeRobotToLeft;
	Vector3 ORIGINAL_POS;

	public bool enableTestAnimations;
	public bool enableTauntAnimation;

	public bool IsDyingOrAppearing() {
		return isDying || isAppearing;
	}
	

	void Awake() {
		myTransorm = transform;
		// The child's scene position at load is the resting spot that Init resets to before it
		// offsets the model for its entry.
		ORIGINAL_POS = myTransorm.GetChild(0).position;
		attachedRobot = myTransorm.GetChild(0).gameObject;
	}
	
	/// <summary>
	/// Damage is applied only while health is above zero, and the result is clamped at zero. The
	/// method returns "-1" as a kill signal whenever health ends at or below zero. For example,
	/// with health 100 and 150 damage, health becomes 0 and the method returns "-1". A second call
	/// on a dead robot changes nothing and also returns "-1".
	/// </summary>
	public string SubtractFromHealth(IronGiant.BigInteger subtractHealth) { 
		if (currentHeath_BigInteger > 0) {
			currentHeath_BigInteger = currentHeath_BigInteger - subtractHealth;
			if(currentHeath_BigInteger < 0)
				currentHeath_BigInteger = 0;
			
			currentHeath_String = GeneralManager.instance.ConvertBigIntegerToString(currentHeath_BigInteger);
		}
		if (currentHeath_BigInteger <= 0) {
			return "-1";
		}
		else {
			return currentHeath_String;
		}
	}
	
	public RobotsManager.ROBOT_TYPE GetRobotType() {
		return robotType;
	}
	public void SetUnlockAtLevel(int level) {
		unlockAtLevel = level;
	}

	public int GetUnlockAtLevel() {
		return unlockAtLevel;
	}

	public void SetTitle(string name) {
		title = name;
	}
	
	/// <summary>
	/// Must run after Awake, because it reads the cached model and also resets the entry and attack
	/// state, so calling it again reuses the robot. Each type pulls its HP and reward for the
	/// current level from RobotsManager and picks its music. A type outside these three keeps its
	/// previous stats.
	/// </summary>
	public void Init() {
		isRobotAttached = true;
		animator = myTransorm.GetChild(0).GetComponent<Animator>();

		if (robotType == RobotsManager.ROBOT_TYPE.MINION) {

			RobotsManager.instance.isThisBossOrMegaBoss = false;

			SoundManager.instance.PlayNormalBGMusic ();

			SetHealth(RobotsManager.instance.GetMinionHPForCurrentLevel());
			SetKillReward(RobotsManager.instance.GetMinionKillRewardForCurrentLevel());
		}
		else if (robotType == RobotsManager.ROBOT_TYPE.BOSS) {
			RobotsManager.instance.isThisBossOrMegaBoss = true;
			
			SetHealth(RobotsManager.instance.GetBossHPForCurrentLevel());
			SetKillReward(RobotsManager.instance.GetBossKillRewardForCurrentLevel());
			
			SoundManager.instance.PlayBossMusic ();
		}
		else if (robotType == RobotsManager.ROBOT_TYPE.MEGA_BOSS) {
			RobotsManager.instance.isThisBossOrMegaBoss = true;
			
			SetHealth(RobotsManager.instance.GetMegaBossHPForCurrentLevel());
			SetKillReward(RobotsManager.instance.GetMegaBossKillRewardForCurrentLevel());
			
			SoundManager.instance.PlayBossMusic ();
		}

		// Resets any tilt left from a hit wobble or an earlier life to the base facing.
		attachedRobot.transform.rotation = Quaternion.Euler (0, 180, 0);

		isDying = false;
		isAppearing = true;
		attachedRobot.transform.position = ORIGINAL_POS;
		// Random.Range with int arguments gives 0 to 2999, so each entry side has a one-in-three
		// chance. For example, 1500 falls in the second band and the robot enters from x = -15.
		float rand = Random.Range(0, 3000);
		if (rand < 1000.0f) {
			appearDir = APPEAR_DIR.FROM_TOP;
			attachedRobot.transform.position = new Vector3(attachedRobot.transform.position.x, 15, attachedRobot.transform.position.z);
		}
		else if (rand < 2000.0f) {
			appearDir = APPEAR_DIR.FROM_LEFT;
			attachedRobot.transform.position = new Vector3(-15, attachedRobot.transform.position.y, attachedRobot.transform.position.z);
		}
		else {
			appearDir = APPEAR_DIR.FROM_RIGHT;
			attachedRobot.transform.position = new Vector3(15, attachedRobot.transform.position.y, attachedRobot.transform.position.z);
		}
		elapsedTime = 0;
		counterForLaterAttack = 0;
		// The first attack roll happens about one second after spawning. Later rolls come from the
		// frame counter in Update, which waits 200 to 499 frames because the upper bound is
		// exclusive.
		StartCoroutine(MakeAttack());
		counterEnd = Random.Range(200, 500);
	}

	/// <summary>
	/// After one second, rolls 0 to 99 against the type's percentage, so a probability of 30
	/// succeeds on rolls 0 to 29. No attack happens while the tutorial state forbids it or while
	/// the robot is still entering or leaving.
	/// </summary>
	IEnumerator MakeAttack() {

		yield return new WaitForSeconds (1);

		if(FTUEManager.instance.CanRobotAttackAsPerFTUEState() && !IsDyingOrAppearing())
		{
			float rand = Random.Range (0, 100);
			if (GetRobotType () == RobotsManager.ROBOT_TYPE.MINION) {

				if (rand < RobotsManager.instance.MINION_ATTACK_PROB_IN_PERCENT) {
					SoldiersManager.instance.MakeSoldierDie(false);
				}
			}
			else if (GetRobotType () == RobotsManager.ROBOT_TYPE.BOSS ||
				GetRobotType () == RobotsManager.ROBOT_TYPE.MEGA_BOSS) {

				if (rand < RobotsManager.instance.BOSS_ATTACK_PROB_IN_PERCENT) {
					SoldiersManager.instance.MakeSoldierDie(false);
				}
			}
		}
	}

	public bool GetIsRobotAttached() {
		return isRobotAttached;
	}

	/// <summary>
	/// Records start and target positions for the exit. With removeToLeft, the model slides 10
	/// units left; otherwise it sinks 5 units. Quest progress counts minions and bosses here, and
	/// MEGA_BOSS adds to neither quest.
	/// </summary>
	public void DeInit(bool removeToLeft = false) {
		isDying = true;
		removeRobotToLeft = removeToLeft;
		currYPos = attachedRobot.transform.position.y;
		targetYPos = attachedRobot.transform.position.y - 5;
		currXPos = attachedRobot.transform.position.x;
		targetXPos = attachedRobot.transform.position.x - 10;
		dyingAngle = 0;

		if (GetRobotType () == RobotsManager.ROBOT_TYPE.MINION) {
			QuestManager.instance.IncrementQuestNumber (QuestManager.QUEST_ID.QUEST_KILL_MINION);
		}
		else if (GetRobotType () == RobotsManager.ROBOT_TYPE.BOSS) {
			QuestManager.instance.IncrementQuestNumber (QuestManager.QUEST_ID.QUEST_KILL_BOSS);
		}
	}

	enum APPEAR_DIR {
		FROM_TOP,
		FROM_LEFT,
		FROM_RIGHT,
		NONE
	};
	APPEAR_DIR appearDir = APPEAR_DIR.NONE;
	float elapsedTime;

	public void PlayTauntAnimation() {

		// The taunt is skipped while a death trigger is pending or the artillery strike is active,
		// so it cannot override those.
		if (!isDeathAssigned && !Ability_ArtillaryStrike.instance.IsAbilityArtillaryStrikeActivated ()) {
			ResetAllTriggers ();
			isTauntAssigned = true;

			animator.SetTrigger (hash_Taunt1);
			StartCoroutine (MakeTauntFalse ());
			SoundManager.instance.PlayTauntSFX ();
		}
	}

	/// <summary>
	/// Clears every trigger this class uses, so a trigger set earlier but not yet consumed cannot
	/// fire after the new one.
	/// </summary>
	void ResetAllTriggers() {
		animator.ResetTrigger (hash_Death1);
		animator.ResetTrigger (hash_Taunt1);
		animator.ResetTrigger (hash_Attack1);
		animator.ResetTrigger (hash_Attack2);
		animator.ResetTrigger (hash_Attack3);
		animator.ResetTrigger (hash_Reaction1);
	}

	bool isTauntAssigned = false;
	/// <summary>
	/// Each flag-clearing coroutine keeps its flag set for one second. During that time Hit will
	/// not replace the animation with a reaction.
	/// </summary>
	IEnumerator MakeAttackFalse() {
		yield return new WaitForSeconds(1);
		isAttackAssigned = false;
	}

	bool isAttackAssigned = false;
	IEnumerator MakeTauntFalse() {
		yield return new WaitForSeconds(1);
		isTauntAssigned = false;
	}

	/// <summary>
	/// Trigger names are hashed once as statics, so the per-hit state checks and SetTrigger calls
	/// compare ints instead of strings.
	/// </summary>
	static int hash_Death1 = Animator.StringToHash("Death1");
	bool isDeathAssigned = false;

	public void PlayDeathAnimation() {
		ResetAllTriggers();
		isDeathAssigned = true;
		animator.SetTrigger(hash_Death1);
		StartCoroutine(MakeDeathFalse());
	}

	IEnumerator MakeDeathFalse() {
		yield return new WaitForSeconds(1);
		isDeathAssigned = false;
	}

	public string GetTitle() {
		return title;
	}

	/// <summary>
	/// Both overloads reset the original health along with the current health, so any ratio of
	/// current to original starts again at full. The BigNumber copy is rebuilt from the integer's
	/// string form.
	/// </summary>
	public void SetHealth(string health) {
		currentHeath_String = health;
		currentHeath_BigInteger =  GeneralManager.instance.ConvertToBigInteger(currentHeath_String);

		originalHealth_BigInteger = currentHeath_BigInteger;

		originalHealth_BigNumber = new BigNumbers.BigNumber(originalHealth_BigInteger.ToString());

	}

	public IronGiant.BigInteger GetKillReward() {
		return currentKillReward_BigInteger;
	}
	public void SetKillReward(IronGiant.BigInteger reward) {
		currentKillReward_BigInteger = reward;
	}

	public void SetHealth(IronGiant.BigInteger health) {
		currentHeath_BigInteger = health;
		currentHeath_String = GeneralManager.instance.ConvertBigIntegerToString(currentHeath_BigInteger);
	
		originalHealth_BigInteger =  currentHeath_BigInteger;

		originalHealth_BigNumber = new BigNumbers.BigNumber(originalHealth_BigInteger.ToString());
	}
	
	public string GetHealth_String() {
		return currentHeath_String;
	}

	public BigNumbers.BigNumber GetOriginalHealth_BigNumber() {
		return originalHealth_BigNumber;
	}

	public IronGiant.BigInteger GetOriginalHealth() {
		return originalHealth_BigInteger;
	}
	
	public IronGiant.BigInteger GetHealth_BigInteger() {
		return currentHeath_BigInteger;
	}
	
	public void SetId(RobotsManager.ROBOT_ID ID) {
		id = ID;
	}
	
	public RobotsManager.ROBOT_ID GetId() {
		return id;
	}

	static int hash_Taunt1 = Animator.StringToHash("Taunt1");
	static int hash_Attack1 = Animator.StringToHash("Attack1");
	static int hash_Attack2 = Animator.StringToHash("Attack2");
	static int hash_Attack3 = Animator.StringToHash("Attack3");
	static int hash_Reaction1 = Animator.StringToHash("Reaction1");
	
	AnimatorStateInfo currentBaseState;
	/// <summary>
	/// Plays the hit reaction only if the base layer is not in a death, attack or taunt state and
	/// no such trigger is still flagged as pending. This keeps rapid hits from cutting those
	/// animations short.
	/// </summary>
	public void Hit() {
		
		if (animator != null) {
			currentBaseState = animator.GetCurrentAnimatorStateInfo(0);
			if(currentBaseState.shortNameHash == hash_Death1) {
				return;
			}
			if(currentBaseState.shortNameHash == hash_Attack1) {
				return;
			}
			if(currentBaseState.shortNameHash == hash_Attack2) {
				return;
			}
			if(currentBaseState.shortNameHash == hash_Attack3) {
				return;
			}
			if(currentBaseState.shortNameHash == hash_Taunt1) {
				return;
			}
			if(isTauntAssigned || isAttackAssigned || isDeathAssigned) {
				return;
			}

			ResetAllTriggers();
			animator.SetTrigger(hash_Reaction1);
		}
	}

	public void PlayLeftAttackAnimation() {
		// The three attack methods differ only in the trigger they set: Attack1 for left, Attack2
		// for right and Attack3 for center.
		if (isDeathAssigned || Ability_ArtillaryStrike.instance.IsAbilityArtillaryStrikeActivated ()) {
			return;	
		}
		if (animator != null) {
			ResetAllTriggers();
			isAttackAssigned = true;
			animator.SetTrigger(hash_Attack1);
			StartCoroutine(MakeAttackFalse());
		}
	}

	public void PlayRightAttackAnimation() {
		if (isDeathAssigned || Ability_ArtillaryStrike.instance.IsAbilityArtillaryStrikeActivated ()) {
			return;	
		}
		if (animator != null) {
			ResetAllTriggers();
			isAttackAssigned = true;
			animator.SetTrigger(hash_Attack2);
			StartCoroutine(MakeAttackFalse());
		}
	}

	public void PlayCenterAttackAnimation() {
		if (isDeathAssigned || Ability_ArtillaryStrike.instance.IsAbilityArtillaryStrikeActivated ()) {
			return;	
		}
		if (animator != null) {
			ResetAllTriggers();
			isAttackAssigned = true;
			animator.SetTrigger(hash_Attack3);
			StartCoroutine(MakeAttackFalse());
		}
	}

	public GameObject hitTargetGO;
	float targetXPos;
	float currXPos;
	float targetYPos;
	float currYPos;
	int cnt;
	int i;
	float hitRotationX;
	float hitRotationY = 180f;
	bool rotateLeft;
	float posVal;
	void Update() {

		// Nothing moves or attacks until Init attaches the robot, and nothing does after the exit
		// finishes.
		if (!isRobotAttached) {
			return;
		}

		#region testing code for animations
		if (enableTestAnimations && animator != null)
		{
			// Test mode cycles Attack1, Attack2 and Attack3 at frames 200, 400 and 600, then wraps
			// the counter to 0. The timing is counted in frames, not seconds.
			if (animCounter == 200)
			{
				animator.SetTrigger(hash_Attack1);
			} 
			else if (animCounter == 400)
			{
				animator.SetTrigger(hash_Attack2);
			}
			else if (animCounter == 600)
			{
				animator.SetTrigger(hash_Attack3);
			}

			animCounter++;
			if (animCounter > 600)
			{
				animCounter = 0;
			}
		}

		if (enableTauntAnimation)
		{
		}
		#endregion

		// While hitRotationX is at or below zero, each frame raises the tilt by one degree and
		// turns the yaw by one degree toward the side chosen by rotateLeft. This stops once the
		// tilt passes zero.
		if (hitRotationX <= 0) {
			attachedRobot.transform.rotation = Quaternion.Euler (hitRotationX, hitRotationY, 0);
			hitRotationX += 1;
			if(rotateLeft)
				hitRotationY += 1;
			else
				hitRotationY -= 1;
		}
		if (isAppearing) {
			// The speed factor of 5 makes the entry lerp finish in about 0.2 seconds. Clamping to
			// 1 lands the model exactly on ROBOT_POSITION1's coordinate and ends the appearing
			// phase.
			elapsedTime += Time.deltaTime * 5;
			if (elapsedTime >= 1) {
				elapsedTime = 1;
				isAppearing = false;
			}
			if (appearDir == APPEAR_DIR.FROM_TOP) {
				posVal = Mathf.Lerp(15, RobotsManager.instance.ROBOT_POSITION1.y, elapsedTime);
				attachedRobot.transform.position = new Vector3(attachedRobot.transform.position.x, posVal, attachedRobot.transform.position.z);
			}
			if (appearDir == APPEAR_DIR.FROM_LEFT) {
				posVal = Mathf.Lerp(-15, RobotsManager.instance.ROBOT_POSITION1.x, elapsedTime);
				attachedRobot.transform.position = new Vector3(posVal, attachedRobot.transform.position.y, attachedRobot.transform.position.z);
			}
			if (appearDir == APPEAR_DIR.FROM_RIGHT) {
				posVal = Mathf.Lerp(15, RobotsManager.instance.ROBOT_POSITION1.x, elapsedTime);
				attachedRobot.transform.position = new Vector3(posVal, attachedRobot.transform.position.y, attachedRobot.transform.position.z);
			}
		}
		if (isDying) {
			if(removeRobotToLeft) {
				// The left exit moves at 50 units per second over 10 units, about 0.2 seconds. The
				// sinking exit below moves at 4 units per second over 5 units, about 1.25 seconds.
				currXPos = Mathf.MoveTowards(currXPos, targetXPos, Time.deltaTime * 50);
				attachedRobot.transform.position = new Vector3(currXPos, attachedRobot.transform.position.y, attachedRobot.transform.position.z);
				if(currXPos <= targetXPos) {
					isDying = false;
					removeRobotToLeft = false;
					isRobotAttached = false;
					attachedRobot.transform.rotation = Quaternion.Euler (0, 180, 0);
					// Hiding the model and nulling the animator makes Hit and the attack methods
					// do nothing until Init fetches the animator again.
					attachedRobot.SetActive(false);
					animator = null;
				}
			}
			else {
				currYPos = Mathf.MoveTowards(currYPos, targetYPos, Time.deltaTime * 4);
				attachedRobot.transform.position = new Vector3(attachedRobot.transform.position.x, currYPos, attachedRobot.transform.position.z);
				if(currYPos <= targetYPos) {
					isDying = false;
					removeRobotToLeft = false;
					isRobotAttached = false;
					attachedRobot.transform.rotation = Quaternion.Euler (0, 180, 0);
					attachedRobot.SetActive(false);
					animator = null;
				}
			}
		}
		// Counts frames, so the delay between attack rolls depends on frame rate. At 60 frames per
		// second, 200 to 499 frames is about 3.3 to 8.3 seconds. A new delay is drawn even when a
		// locked screen skips the attack.
		counterForLaterAttack++;
		if (counterForLaterAttack > counterEnd) {
			counterForLaterAttack = 0;
			if (!FTUEManager.instance.IsScreenLocked())
			{
				StartCoroutine(MakeAttack());
			}
			counterEnd = Random.Range(200, 500);
		}
	}
	
	int animCounter = 0;
	int counterForLaterAttack;
	int counterEnd;
}
