/*
 * Runs the core loop of a two-character game in which control passes back and forth between a left
 * and a right character. Each frame, Update reads the tap state and changes the active body's
 * gravity scale. When char1 (or, after the first switch, char2) raises isCollided, the other
 * character is launched upward, gets the camera and becomes currentChar. SetRubyInLeft and
 * SetRubyInRight move the matching spike and place gems and an optional star, storing the gem
 * count in currentRubyCounter; once the active character's rubyCollect matches it, gems are placed
 * on the other side. OnPlayerRevive, raised by Manage, re-places gems and raises the spikes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the most recently awakened instance; nothing clears it when this object is
	/// destroyed.
	/// </summary>
	public static GameController Instance;

	public Character	char1;
	public Character	char2;

	/// <summary>
	/// The character that taps steer and whose gem progress Update checks; Init sets it to char1
	/// and each handoff branch of Update swaps it.
	/// </summary>
	Character			currentChar;

	public Border		gameBorderLeft;
	public Border		gameBorderRight;

	public Text			score;
	public Text			rubyScoreText;
	
	public GameObject	rubyLeft;
	public GameObject	rubyRight;

	public Transform	leftStar;
	public Transform	rightStar;

	public GameObject	fadeImage;

	public Sprite[]		candySprite;

	/// <summary>
	/// Stays false until char1 first hands off; until then char2's collision is ignored and falling
	/// never triggers Dead.
	/// </summary>
	public bool			firstForced = false;

	public delegate void CollideWithBlock ();
	/// <summary>
	/// Raised only through CollideWithBlockEvent; because it is static, handlers stay attached
	/// across scene reloads unless they remove themselves.
	/// </summary>
	public static event CollideWithBlock collideWithBlock;

	public Transform	spikeLeft;
	public Transform	spikeRight;

	public Transform	tutoLeft;
	public Transform	tutoRight;

	/// <summary>
	/// Counts down once per handoff and is added to the launch speed while it is 0 or more, so
	/// launches before any tap are stronger; a tap sets it to -1, and from then on only the smaller
	/// formula applies.
	/// </summary>
	int				firstTouch = 2;

	bool			scoreDone = false;
	public int		rubyScore = 0;

	/// <summary>
	/// Gravity scale given to the body on the first tapped falling frame, after which Update zeroes
	/// it; OnPlayerRevive sets it back to 3.
	/// </summary>
	public int 		initGravityScale = 3;
	/// <summary>
	/// Number of gems set up by the last SetRubyIn call; Update treats a side as done when
	/// currentChar.rubyCollect equals it.
	/// </summary>
	int 			currentRubyCounter = 0;

	bool			tapPressed = false;

	/// <summary>
	/// Becomes true on the first tap and is cleared on each handoff; while it is true and the
	/// button is up, a falling body loses gravity scale gradually.
	/// </summary>
	bool			tapPressedOnce = false;

	/// <summary>
	/// Guards the one-time re-enabling of the wing animators at the start of a fall; reset on each
	/// handoff.
	/// </summary>
	bool canDoubleFlap = false;
	/// <summary>
	/// Set on a tapped rising frame; the next tapped falling frame first caps gravity scale at 3
	/// and then clears it.
	/// </summary>
	bool goingDown = false;
	/// <summary>
	/// False until the first accepted tap, so a button already held down counts as a tap without a
	/// fresh press.
	/// </summary>
	bool veryFirstTouch = false;

	void Awake ()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		StartCoroutine (Init ());
	}

	IEnumerator Init()
	{
		// The two end-of-frame waits put the sprite copy and visibility setup after two whole
		// frames, so anything that writes Manage's sprite fields during those frames is picked up.
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		
		UpdateCharSprites();
		
		currentChar = char1;
		
		if (GlobalData.isInTutorial)
		{
			tutoLeft.gameObject.SetActive (true);
		}

		leftStar.gameObject.SetActive (false);
		rightStar.gameObject.SetActive (false);

		rubyLeft.gameObject.SetActive (false);
		rubyRight.gameObject.SetActive (false);
	}

	/// <summary>
	/// Copies the chosen skin sprites from Manage onto both bodies by child index: 2 is the body, 0
	/// the smile, 1 the dull face, and the hands are the first child under children 0 and 1 of
	/// child 3; reordering the prefab hierarchy breaks this mapping.
	/// </summary>
	public void UpdateCharSprites()
	{
		char1.charBody.transform.GetChild (2).GetComponent<SpriteRenderer> ().sprite = Manage.currSpriteLeft;
		char1.charBody.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = Manage.currSpriteLeftSmile;
		char1.charBody.transform.GetChild (1).GetComponent<SpriteRenderer> ().sprite = Manage.currSpriteLeftDull;
		
		char1.charBody.transform.GetChild (3).GetChild(0).GetChild(0).GetComponent<SpriteRenderer> ().sprite = Manage.currSpriteLeftHand1;
		char1.charBody.transform.GetChild (3).GetChild(1).GetChild(0).GetComponent<SpriteRenderer> ().sprite = Manage.currSpriteLeftHand2;
		
		char2.charBody.transform.GetChild (2).GetComponent<SpriteRenderer> ().sprite = Manage.currSpriteRight;
		char2.charBody.transform.GetChild (0).GetComponent<SpriteRenderer> ().sprite = Manage.currSpriteRightSmile;
		char2.charBody.transform.GetChild (1).GetComponent<SpriteRenderer> ().sprite = Manage.currSpriteRightDull;
		
		char2.charBody.transform.GetChild (3).GetChild (0).GetChild (0).GetComponent<SpriteRenderer> ().sprite = Manage.currSpriteRightHand1;
		char2.charBody.transform.GetChild (3).GetChild (1).GetChild (0).GetComponent<SpriteRenderer> ().sprite = Manage.currSpriteRightHand2;
	}
	
	/// <summary>
	/// Subscribes to the revive event only while this component is enabled; OnDisable removes the
	/// handler so a disabled or destroyed controller is never called.
	/// </summary>
	void OnEnable()
	{
		Manage.onPlayerRevive += OnPlayerRevive;
	}
	
	void OnDisable()
	{
		Manage.onPlayerRevive -= OnPlayerRevive;
	}

	/// <summary>
	/// Handles a revive: gems are re-placed on the side opposite the current character without
	/// moving that side's spike (resetSpikePos false), the current side's star and gems are hidden,
	/// and the gem counter is zeroed.
	/// </summary>
	void OnPlayerRevive()
	{
		spikeLeft.position = new Vector3 (spikeLeft.position.x, 7f, 0f);
		spikeRight.position = new Vector3 (spikeRight.position.x, 7f, 0f);
		
		Debug.Log ("cur ruby collect " + currentChar.rubyCollect + " " + currentRubyCounter + " " + currentChar.rubyCollect);

		if (currentChar.rubyCollect >= 0 || currentRubyCounter == currentChar.rubyCollect)
		{
			if (currentChar == char1)
			{
				SetRubyInRight (false);
				
				leftStar.gameObject.SetActive (false);
				rubyLeft.gameObject.SetActive (false);
			}
			else if (currentChar == char2)
			{
				SetRubyInLeft(false);
				
				rightStar.gameObject.SetActive (false);
				rubyRight.gameObject.SetActive (false);
			}
			
			currentRubyCounter = 0;
		}

		// Restores the gravity scale that the next tapped falling frame will apply.
		initGravityScale = 3;
		
		if (spikeLeft.position.y < leftStar.position.y)
		{
			spikeLeft.position = new Vector3(spikeLeft.position.x, spikeLeft.position.y + 2f, spikeLeft.position.z);	
		}

		if (spikeLeft.position.y < rubyLeft.transform.position.y)
		{
			spikeLeft.position = new Vector3(spikeLeft.position.x, spikeLeft.transform.position.y + 2f, spikeLeft.position.z);	
		}
		
		if (spikeRight.position.y < rightStar.position.y)
		{
			spikeRight.position = new Vector3(spikeRight.position.x, spikeRight.position.y + 2f, spikeRight.position.z);
		}
		
		if (spikeRight.position.y < rubyRight.transform.position.y)
		{
			spikeRight.position = new Vector3(spikeRight.position.x, spikeRight.transform.position.y + 2f, spikeRight.position.z);
		}
		
		// Whatever the checks above did, both spikes end at world y 10.
		spikeLeft.position = new Vector3(spikeLeft.position.x, 10f, 0f);
		spikeRight.position = new Vector3(spikeRight.position.x, 10f, 0f);
	}

	public void Reset()
	{	
		// Reloading the loaded scene rebuilds every scene object; static fields such as Instance
		// and GlobalData's values persist until something reassigns them.
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public static void CollideWithBlockEvent()
	{
		// The null check avoids a NullReferenceException when nothing has subscribed.
		if (collideWithBlock != null)
		{
			collideWithBlock();
		}
	}
	
	IEnumerator EnableGravity(Rigidbody2D rb2d, float wait)
	{
		yield return new WaitForSeconds (wait);
		rb2d.gravityScale = 1.1f;
	}

	void Update()
	{
		// Nothing runs until Manage reports that the game has started, and nothing runs while
		// paused.
		if (!Manage.gameStarted)
			return;

		if (GlobalData.isInPause)
			return;

		// All gems on this side are collected: rubyCollect is set to -1 so this runs once, and the
		// next gems go to the side opposite the character's x; for example, a character at local x
		// -1 gets them on the right.
		if (currentChar.rubyCollect == currentRubyCounter)
		{
			if (currentChar.transform.localPosition.x < 0)
			{
				currentChar.rubyCollect = -1;
				SetRubyInRight(true);
			}
			else
			{
				currentChar.rubyCollect = -1;
				SetRubyInLeft(true);
			}
		}
		else
		{
			// After the first handoff, falling faster than 2 units per second before the gems are
			// collected kills the character; rubyCollect -1 marks a side that is already done.
			if (firstForced)
			{
				if (currentChar.rb2d.velocity.y < -2f)
				{
					if (currentChar.rubyCollect != -1 && !currentChar.isDead)
					{				
						currentChar.Dead();
					}	
				}	
			}
		}

		// char1 has collided, so control passes to char2: tap state is reset, char2's gem count is
		// zeroed, the left star shrinks away over 0.2 s, and the right gems are shown.
		if (char1.isCollided)
		{	
			SoundManager.Instance.StopFallSound();
			char2.charBody.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			tapPressed = false;
			tapPressedOnce = false;
			canDoubleFlap = false;

			char2.rubyCollect = 0;

			leftStar.GetComponent<CircleCollider2D> ().enabled = false;
			leftStar.GetChild(1).gameObject.SetActive (false);
			LeanTween.scale (leftStar.GetChild(0).gameObject, new Vector3 (0.01f, 0.01f, 1f), 0.2f);
					
			rubyLeft.SetActive (false);
			rubyRight.SetActive (true);

			firstForced = true;

			char1.isCollided = false;
			char2.isCollided = false;

			char2.InitSomeData();

			if (firstTouch < 0)
			{
				//*1 minimal value for the right char to have a proper ascend after the left char trigger the spike
				char2.rb2d.velocity = new Vector2 (0f, 7f + (char1.rb2d.gravityScale * 0.5f));	
			}
			else
			{
				char2.rb2d.velocity = new Vector2 (0f, 6f + (char1.rb2d.gravityScale * 1f) + firstTouch);
			}
			firstTouch--;
			
			char1.rb2d.gravityScale = 1f;
					
			char2.canEat = false;
			char2.collideFood = false;

			char1.canShrink = true;
			
			Camera.main.GetComponent<CameraFollow>().SetTarget (Camera.main.GetComponent<CameraFollow>().target2);


			if (char2.rb2d.velocity.y > 5)
			{
				tutoRight.gameObject.SetActive(true);
				// The hint sits below the right gems by |v - 10| * 0.3; for v = 11 that is 0.3
				// units.
				tutoRight.transform.localPosition = new Vector3(rubyRight.transform.localPosition.x, rubyRight.transform.localPosition.y - Mathf.Abs(char2.rb2d.velocity.y - 10f) * 0.3f  , rubyRight.transform.localPosition.z);			
			}

			currentChar.canMove = false;
			currentChar.collideWithStick = false;
			// The old character is frozen and its stick flag cleared before currentChar switches
			// away from it.
			currentChar = char2;
			
			currentChar.collideWithStick = false; 
			
			scoreDone = false;

			char1.ResetCollisionFlags();

			currentChar.leftAnim.enabled = true;
			currentChar.rightAnim.enabled = true;
		}
		else if (char2.isCollided 
		         && firstForced)
		{
			// Mirror of the branch above, for char2 handing back to char1; it needs firstForced,
			// so the first handoff always comes from char1.
			SoundManager.Instance.StopFallSound();
			char1.rubyCollect = 0;
			char1.charBody.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			canDoubleFlap = false;
			tapPressed = false;
			tapPressedOnce = false;

			rightStar.GetComponent<CircleCollider2D> ().enabled = false;
			rightStar.GetChild(1).gameObject.SetActive (false);
			LeanTween.scale (rightStar.GetChild (0).gameObject, new Vector3 (0.01f, 0.01f, 1f), 0.2f);
					
			rubyRight.SetActive (false);		
			
			char1.isCollided = false;
			char2.isCollided = false;	
			
			char1.canEat = false;
			char1.collideFood = false;
			
			char1.InitSomeData();

			if (firstTouch < 0)
			{
				char1.rb2d.velocity = new Vector2 (0f, 7f + (char2.rb2d.gravityScale * 0.5f));	
			}
			else
			{
				char1.rb2d.velocity = new Vector2 (0f, 6f + (char2.rb2d.gravityScale * 1f) + firstTouch);
			}
			firstTouch--;
			
			char2.rb2d.gravityScale = 1f;

			char2.canShrink = true;
			
			Camera.main.GetComponent<CameraFollow>().SetTarget (Camera.main.GetComponent<CameraFollow>().target1);


			if (char1.rb2d.velocity.y > 5)
			{
				tutoLeft.gameObject.SetActive(true);
				tutoLeft.transform.localPosition = new Vector3(rubyLeft.transform.localPosition.x, rubyLeft.transform.localPosition.y - Mathf.Abs(char1.rb2d.velocity.y - 10f) * 0.3f  , rubyLeft.transform.localPosition.z);			
			}

			currentChar.canMove = false;
			currentChar.collideWithStick = false;
			currentChar = char1;
			
			currentChar.collideWithStick = false;

			scoreDone = false;

			char2.ResetCollisionFlags();

			currentChar.leftAnim.enabled = true;
			currentChar.rightAnim.enabled = true;
		}
	
		// A new press, or a held press before any tap has been taken, starts tapping; a dead
		// character ignores input.
		if (Input.GetMouseButtonDown(0) || (!veryFirstTouch && Input.GetMouseButton(0)))
		{
			if (!currentChar.isDead)
			{
				tapPressed = true;	
				veryFirstTouch = true;
			}
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			tapPressed = false;
		}
		
		if (tapPressed)
		{
			// Any tap switches later handoffs to the weaker launch formula.
			firstTouch = -1;
			tapPressedOnce = true;
			
			if (currentChar.pauseChar)
			{
				currentChar.ResumeChar();
			}
			
			if (!currentChar.isDead)
			{
				currentChar.trail.SetActive (true);
			}

			if (!currentChar.isDead)
			{
				currentChar.leftAnim.enabled = true;
				currentChar.rightAnim.enabled = true;
				
				currentChar.leftAnim.SetBool("FastFlap", true);
				currentChar.rightAnim.SetBool("FastFlap", true);
			}
						
			// Falling while tapping: the gravity scale is first capped at 3 after a rising spell,
			// then set once to initGravityScale, then grows by 0.4 per frame. Example: a scale of
			// 5 after rising becomes 3, is set to 3 from initGravityScale, and ends the frame at
			// 3.4.
			if (currentChar.rb2d.velocity.y < 0)
			{
				currentChar.particleUp.SetActive (false);
				currentChar.particleDown.SetActive (true);
				
				if ( goingDown && currentChar.rb2d.gravityScale > 3f)
				{
					currentChar.rb2d.gravityScale = 3f;
				}
				
				if (initGravityScale > 0)
				{
					currentChar.rb2d.gravityScale = initGravityScale;
				}
				
				initGravityScale = 0;
				
				currentChar.rb2d.drag = 0f;
				
				goingDown = false;

				currentChar.rb2d.gravityScale += 0.4f;
			}
			else
			{
				// Rising while tapping adds 1 per frame to the gravity scale, so holding the tap
				// shortens the climb.
				currentChar.particleUp.SetActive (true);
				currentChar.particleDown.SetActive (false);
				
				currentChar.rb2d.gravityScale = currentChar.rb2d.gravityScale + 1f;
				goingDown = true;
			}

			if (currentChar.isDead)
				currentChar.rb2d.gravityScale = 3f;
		}
		else if (tapPressedOnce)
		{
			// After release, a falling body loses 0.1 gravity scale per frame down to a floor of
			// 1, slowing its fall; a rising body is left alone.
			if (currentChar.rb2d.velocity.y < 0)
			{
				currentChar.rb2d.gravityScale -= 0.1f;
				currentChar.rb2d.drag = 0f;
				
				if (currentChar.rb2d.gravityScale < 1f)
					currentChar.rb2d.gravityScale = 1f;
			}
		}

		// A dead body always uses gravity scale 3, overriding anything set above.
		if (currentChar.isDead)
			currentChar.rb2d.gravityScale = 3f;
		
		// Between 0 and 6 units per second upward, the triple-flap clip restarts every frame.
		if (currentChar.rb2d.velocity.y < 6f)
		{
			if (currentChar.rb2d.velocity.y > 0f)
			{
				currentChar.leftAnim.Play("TrippleFlap");
				currentChar.rightAnim.Play("TrippleFlap");
			}
		}
		
		// Every falling frame schedules DisableFastFlap one second later; canDoubleFlap only
		// limits the re-enabling of the animators to once per fall.
		if (currentChar.rb2d.velocity.y < 0)
		{

			if (!canDoubleFlap && !currentChar.isDead)
			{
				
				canDoubleFlap = true;
				currentChar.leftAnim.enabled = true;
				currentChar.rightAnim.enabled = true;
				
				Invoke ("DisableFastFlap", 1.0f);
			}
			else
			{
				Invoke ("DisableFastFlap", 1.0f);
			}
		}
	}
	
	IEnumerator EaseInOutMove( GameObject go, Vector3 pos)
	{
		pos.y += 1.0f;
		yield return StartCoroutine(Action.MoveTo(spikeLeft.gameObject, pos, 0.5f));
		pos.y -= 1.0f;
		yield return StartCoroutine(Action.MoveTo(spikeLeft.gameObject, pos, 0.1f));
		yield return null;
	}

	/// <summary>
	/// Picks a new height for the left spike and places a gem, and perhaps a star, under it.
	/// Example at score 0: the height is drawn from 5 to 6, kept within 2.5 of the right spike's
	/// local y, then clamped to 2..9, and the gem group sits 4.1 to 5 units below it.
	/// </summary>
	void SetRubyInLeft(bool resetSpikePos = true)
	{
		float addRandom = 5f - ScoreManager.score/5f;
		if (addRandom < 2f) addRandom = 2f;
		float random    = Random.Range (addRandom, 6 + (ScoreManager.score/6));
		if (Mathf.Abs(random - spikeRight.transform.localPosition.y) > 2.5f)
		{
			if (random > spikeRight.transform.localPosition.y)
			{
				random = spikeRight.transform.localPosition.y + 2.5f;
			}
			else
			{
				random = spikeRight.transform.localPosition.y - 2.5f;
			}
		}
		
		if (random < 2f) random = 2f;
		if (random > 9f) random = 9f;

		addRandom = 3.5f - ScoreManager.score/2f;
		if (addRandom < 0f) addRandom = 0f;

        Vector3 targetPos = new Vector3(spikeLeft.localPosition.x, random, spikeLeft.localPosition.z);

		// With resetSpikePos false, the spike keeps its current height for the later offset and
		// star placement, though the gem's first position still uses the drawn height.
		if (!resetSpikePos)
		{        
			targetPos = new Vector3(spikeLeft.localPosition.x, spikeLeft.localPosition.y, spikeLeft.localPosition.z);
		}

		if (resetSpikePos)
			LeanTween.moveLocal (spikeLeft.gameObject, new Vector3 (targetPos.x , targetPos.y, targetPos.z), 0.5f).setEase(LeanTweenType.easeInOutSine);
		
		rubyLeft.transform.localPosition = new Vector3 (rubyLeft.transform.localPosition.x, random - Random.Range(0.6f + addRandom, 1.5f + addRandom), rubyLeft.transform.localPosition.z);
		rubyLeft.SetActive (true);
		
		currentRubyCounter = Random.Range(0, 3) + 1;
		
		int total = 1 + Random.Range (0, ScoreManager.score/5);
		if (total > (int)random + 1)
			total = (int)random + 1;
		if (total > 6)
			total = 6;
		
		
		int row = 0;
		
		total = 1;
		
		// Each child set up is tagged Ruby, stacked one unit below the previous one, made visible
		// and fully opaque; row ends as the number of gems to collect.
		for (int i = 0; i < total; i ++)
		{
			rubyLeft.transform.GetChild (i).tag = "Ruby";
			rubyLeft.transform.GetChild (i).localPosition = new Vector3 (0, -1 * i, 0);
			rubyLeft.transform.GetChild (i).GetChild(0).gameObject.SetActive (true);
			rubyLeft.transform.GetChild (i).gameObject.SetActive (true);
			rubyLeft.transform.GetChild (i).GetChild(0).GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, 1);
			row++;
		}
		
		currentRubyCounter = row;
		
		addRandom = 2f - ScoreManager.score/4f;
		if (addRandom < 0f) addRandom = 0f;
		//if food and ruby appear, then we offset 
		bool starGenAlreadyAppear = false;
		leftStar.gameObject.SetActive (false);

		// Above score 2, the gem group moves to 2 + b below the spike height, with b going from 2
		// at score 0 down to 0 at score 8.
		if (ScoreManager.score > 2 && Random.Range (1, 4) < 4)
		{
			rubyLeft.transform.localPosition = new Vector3 (rubyLeft.transform.localPosition.x, targetPos.y - 2f - addRandom, rubyLeft.transform.localPosition.z);

			// Half the time (a draw of 1 from 1 or 2), a star appears 0.6 + b to 0.9 + b below the
			// spike height with its collider on, growing from 0.01 to 0.3 scale over 0.3 s.
			if (Random.Range (1, 3) == 1)
			{	
				//if both appear, then we offset
				starGenAlreadyAppear = true;
				
				leftStar.gameObject.SetActive (true);
				leftStar.GetComponent<CircleCollider2D> ().enabled = true;
				leftStar.GetChild(1).gameObject.SetActive (true);
				leftStar.transform.localPosition = new Vector3 (leftStar.transform.localPosition.x, targetPos.y - Random.Range(0, 0.3f) - addRandom - 0.6f , 0);
				
				leftStar.GetChild (0).localScale =  new Vector3 (0.01f, 0.01f, 1f);
				LeanTween.scale (leftStar.GetChild (0).gameObject, new Vector3 (0.3f, 0.3f, 1f), 0.3f);
			}
		}
		
		// Above score 40, three draws in four (values 1 to 4, below 4) swap the star with the
		// first gem in world space.
		if (starGenAlreadyAppear && ScoreManager.score > 40 && Random.Range (1, 5) < 4)
		{
			int random2 = 0;

			leftStar.gameObject.SetActive (true);
			leftStar.GetComponent<CircleCollider2D> ().enabled = true;
			leftStar.GetChild(1).gameObject.SetActive (true);
			Vector3 tempPos = leftStar.transform.position;
			leftStar.transform.position = rubyLeft.transform.GetChild(random2).position;
			rubyLeft.transform.GetChild(random2).position = tempPos;

			leftStar.GetChild (0).localScale =  new Vector3 (0.01f, 0.01f, 1f);
			LeanTween.scale (leftStar.GetChild (0).gameObject, new Vector3 (0.3f, 0.3f, 1f), 0.3f);
		}
		
		// The gem just placed is the last of the currentRubyCounter children, read in world y.
		currentChar.foodHeight = rubyLeft.transform.GetChild (currentRubyCounter - 1).transform.position.y;
	}

	void SetRubyInRight(bool resetSpikePos = true)
	{
		float addRandom = 5f - ScoreManager.score/5f;
		
		if (addRandom < 2f) addRandom = 2f;
		float random    = Random.Range (addRandom, 6 + (ScoreManager.score/6));
		// Unlike the left side, the height is rounded to the nearest whole number and clamped to
		// 2..9 before the 2.5-unit limit against the left spike, so that limit decides the final
		// value.
		random = (int)(random + 0.5f);
		
		
		if (random < 2f) 
			random = 2f;
		
		if (random > 9f) 
			random = 9f;

		if (Mathf.Abs(random - spikeLeft.transform.localPosition.y) > 2.5f)
		{
			if (random > spikeLeft.transform.localPosition.y)
			{
				random = spikeLeft.transform.localPosition.y + 2.5f;
			}
			else
			{
				random = spikeLeft.transform.localPosition.y - 2.5f;
			}
		}
		
		Vector3 targetPos = new Vector3(spikeRight.localPosition.x, random, spikeRight.localPosition.z);

		if (!resetSpikePos)
		{        
			targetPos = new Vector3(spikeRight.localPosition.x, spikeRight.localPosition.y, spikeRight.localPosition.z);
		}

		if (resetSpikePos)
			LeanTween.moveLocal (spikeRight.gameObject, new Vector3 (targetPos.x, targetPos.y, targetPos.z), 0.5f).setEase(LeanTweenType.easeInOutSine);

		addRandom = 3.5f - ScoreManager.score/2f;
		if (addRandom < 0f) addRandom = 0f;

		rubyRight.transform.localPosition = new Vector3 (rubyRight.transform.localPosition.x, random  - Random.Range(0.6f + addRandom, 1.5f + addRandom), rubyRight.transform.localPosition.z);
		rubyRight.SetActive (true);

		currentRubyCounter = Random.Range(0, 3) + 1;
		
		int total = 1 + Random.Range (0, ScoreManager.score/5);
		if (total > (int)random + 1)
			total = (int)random + 1;
		if (total > 6)
			total = 6;
		
		
		int row = 0;
		
		total = 1;

		for (int i = 0; i < total; i ++)
		{
			rubyRight.transform.GetChild (i).tag = "Ruby";
			rubyRight.transform.GetChild (i).localPosition = new Vector3 (0, -1 * i, 0);
			rubyRight.transform.GetChild (i).GetChild(0).gameObject.SetActive (true);
			rubyRight.transform.GetChild (i).gameObject.SetActive (true);
			rubyRight.transform.GetChild (i).GetChild(0).GetComponent<SpriteRenderer>().color = new Color (1, 1, 1, 1);
			row++;
		}
		
		currentRubyCounter = row;
		
		
		addRandom = 2f - ScoreManager.score/4f;
		if (addRandom < 0f) addRandom = 0f;
		//if food and ruby appear, then we offset 
		bool starGenAlreadyAppear = false;
		rightStar.gameObject.SetActive (false);

		if (ScoreManager.score > 2 && Random.Range (1, 3) < 3)
		{
			rubyRight.transform.localPosition = new Vector3 (rubyRight.transform.localPosition.x, targetPos.y - 2f - addRandom, rubyRight.transform.localPosition.z);
			if (Random.Range (1, 3) == 1) // 50%
			{	
				//if both appear, then we offset
				starGenAlreadyAppear = true;
				
				rightStar.gameObject.SetActive (true);
				rightStar.GetComponent<CircleCollider2D> ().enabled = true;
				rightStar.GetChild(1).gameObject.SetActive (true);
				rightStar.transform.localPosition = new Vector3 (rightStar.transform.localPosition.x, targetPos.y - Random.Range(0, 0.3f) - addRandom - 0.6f , 0);
				
				rightStar.GetChild (0).localScale =  new Vector3 (0.01f, 0.01f, 1f);
				LeanTween.scale (rightStar.GetChild (0).gameObject, new Vector3 (0.3f, 0.3f, 1f), 0.3f);
			}
		}
		
		if (starGenAlreadyAppear && ScoreManager.score > 40 && Random.Range (1, 5) < 4)
		{
			int random2 = 0;

			rightStar.gameObject.SetActive (true);
			rightStar.GetChild(1).gameObject.SetActive (true);
			rightStar.GetComponent<CircleCollider2D> ().enabled = true;
			Vector3 tempPos = rightStar.transform.position;
			rightStar.transform.position = rubyRight.transform.GetChild(random2).position;
			rubyRight.transform.GetChild(random2).position = tempPos;
			rightStar.GetChild (0).localScale =  new Vector3 (0.01f, 0.01f, 1f);
			LeanTween.scale (rightStar.GetChild (0).gameObject, new Vector3 (0.3f, 0.3f, 1f), 0.3f);
		}
		
		currentChar.foodHeight = rubyRight.transform.GetChild (currentRubyCounter - 1).transform.position.y;

	}
		
	/// <summary>
	/// The same scene reload as Reset.
	/// </summary>
	void RestartLevel()
	{
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Called through Invoke by name from Update, so renaming it breaks the call without a compile
	/// error; it acts on whichever character is current when it fires, not the one current when it
	/// was scheduled.
	/// </summary>
	void DisableFastFlap()
	{
		currentChar.leftAnim.SetBool("FastFlap", false);
		currentChar.rightAnim.SetBool("FastFlap", false);
	}
}
