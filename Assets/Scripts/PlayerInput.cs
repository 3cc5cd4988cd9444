using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvaLia
{
	public sealed class PlayerInput : MonoBehaviour
	{
		public Queue<Veggie> VeggieHits = new Queue<Veggie>();
		
		public float idleTime = 0.2f; //how long until a slice is cancelled due to lack of movement
		public float timeLimit = 1.33f; //how long until a slice is cancelled because it lasted too long
		public float swooshTime = 0.33f; //minimum time between two swoosh sounds

		private bool sliceStarted; //true when the player is currently slicing between veggies
		private bool sliceEnded; //true when the player has finished slicing
		private bool movementStarted; //true when an avatar has started moving

		public float minMove; //the amount the player has to move within idleTime to keep a slice going
	
		private float moveIncrement; //amount the mouse has moved in current slice
		private float timeIncrement; //time of inactivity in slicing
		private float sliceDuration; //time spent slicing thus far
		private float swooshIncrement; //time since last swoosh sound was played
		
		private Ray vegRay = new Ray();
		private RaycastHit hitInfo;

		private Vector3 thirdPosition = new Vector3();
		private Vector3 lastPosition = new Vector3();
		private Vector3 currentPosition = new Vector3();
		private Vector3 nearPlanePoint = new Vector3();
		private Vector3 direction = new Vector3();
		private Vector3 point;
		private Vector3 coefficients;
		
		private Veggie hitVeggie;

		public GUIDisplay GuiDisplay;
		private Avatar avatar;
		private Collider[] colArray;
		private GameObject trail;
		private float grayFade = 2.0f; //how long fruits stay gray
	
		private float currentGrayFade;
		private int vegSelectCount = 1;
		public float StunTime = 0.0f;
		
		private bool fingerLiftRequired = false;
		private Touch currentTouch;

		void Awake()
		{
			Constants.Initialize();
			VeggieManager.Initialize();
			ItemManager.Initialize();
			Costume.Initialize();
			PointManager.Reset();
		}
		void Start()
		{
			GuiDisplay = (GUIDisplay)FindObjectOfType(typeof(GUIDisplay));
			trail = GameObject.Find("Trail");
			avatar = GetComponent<Avatar>();
			Input.multiTouchEnabled = false;

			thirdPosition = Vector3.up * -10;
			lastPosition = Vector3.up * -10;
			currentPosition = Vector3.up * -10;
		
			Constants.UpdateAudioSources();
			
			if (Constants.CurrentGameMode == GameMode.Hardcore)
			{
				Constants.MusicSource.clip = Constants.MusicHardcore;
			}
			if (Constants.CurrentGameMode == GameMode.Harmony)
			{
				Constants.MusicSource.clip = Constants.MusicHarmony;
			}
			if (Constants.PlayMusic)
			{
				Constants.MusicSource.Play(176400);
			}
		}
		
		void LateUpdate()
		{
			if (!Constants.Paused)
			{
				if (GuiDisplay.DrawSlice)
				{ trail.transform.position = currentPosition + Vector3.forward * -2; }
			}
		
			if (!Constants.MusicSource.isPlaying)
			{ Constants.MusicSource.Play(); }
		}

		void Update()
		{
			// Switching orientation to play left-handed
			if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;
				Constants.AccelerometerDirection = 1.0f;
			}
			if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
				Constants.AccelerometerDirection = -1.0f;
			}		

			// Pressing Escape will pause the game
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (!Constants.Paused)
				{ Constants.PauseButton.CheckButtonUp(Vector2.right * 5.0f + Vector2.up * 5.0f); }

				else
				{
					GameObject pauseMenuObject = GameObject.Find("PauseMenu");
					if (pauseMenuObject != null)
					{
						MenuPause pauseMenu = pauseMenuObject.GetComponent<MenuPause>();
						if (pauseMenu != null)
						{
							pauseMenu.UnPause();
						}
					}
				}
			}
			
			// Updating VeggieManager and Pickups which are always paused in some way
			if (!Constants.Paused)
			{
				VeggieManager.CustomUpdate();
				ItemManager.CustomUpdate();
				Constants.PowerupText.CustomUpdate();

				// Taking care of the slow/stun pickup
				if (StunTime > 0.0f)
				{ StunTime -= Time.deltaTime; }
			}

			// Checking to see if slice is still going
			bool touchLifted = true;
			if (Input.touchCount != 0)
			{
				Touch touch = Input.GetTouch(0);
				touchLifted = touch.phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled;
			}
			if (touchLifted)
			{
				fingerLiftRequired = false;
				sliceDuration = 0.0f;
			}

			// Checking for avatar veggie collision/swiping
			if (avatar.velocity.magnitude < 30.2f || avatar.velocity.y <= 0.0f)
			{
				if (!avatar.Dragonning && StunTime <= 0.0f && !fingerLiftRequired &&
				    !Constants.Paused && !Constants.Player.Dead && !Constants.Player.Killing && !Constants.Player.cameraMove)
				{
					Constants.Main_Assets_Mat.color = Color.Lerp(Constants.Main_Assets_Mat.color, Color.white, Mathf.Min(1.0f - currentGrayFade / grayFade, 1.0f));
					
					currentGrayFade -= Time.deltaTime;
					currentGrayFade = Mathf.Clamp(currentGrayFade, 0.0f, grayFade);

					// Mobile
					if (Input.touchCount > 0)
					{
						currentTouch = Input.GetTouch(0);
						if (currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled)
						{
							// Checking whether touch was over a button
							Constants.PauseButton.CheckButtonUp(currentTouch.position);
							Constants.PDisplay.CheckButtonUp(Input.mousePosition);							
							
							fingerLiftRequired = false;
							sliceDuration = 0.0f;
						}
						// Checking whether touch was over a button
						if (currentTouch.phase == TouchPhase.Began)
						{ 
							Constants.PauseButton.LastDownPos = currentTouch.position; 
							Constants.PDisplay.LastDownPos = currentTouch.position;
						}
						
						if (currentTouch.phase != TouchPhase.Ended && currentTouch.phase != TouchPhase.Canceled && !Constants.DebugMode)
						{

							Vector3 touchPos = currentTouch.position;
							float timeDelta = Time.deltaTime;
							
							if (sliceStarted)
							{
								// checking for inactivity
								bool endSlice = false;

								// shifting veggie positions down
								thirdPosition = lastPosition;
								lastPosition = currentPosition;
								
								// finding mouse position
								nearPlanePoint = Vector3.right * touchPos.x + Vector3.up * touchPos.y + Vector3.forward * GuiDisplay.camera.nearClipPlane;
								nearPlanePoint = GuiDisplay.camera.ScreenToWorldPoint(nearPlanePoint);
								direction = (nearPlanePoint - GuiDisplay.transform.position).normalized;
								point = nearPlanePoint + direction;
								coefficients = Vector3.right * (direction.x / direction.z) + Vector3.up * (direction.y / direction.z);
								point -= Vector3.forward * point.z + Vector3.up * (point.z * coefficients.y) + Vector3.right * (point.z * coefficients.x);
								currentPosition = point;
								currentPosition.z = 0.0f;
								
								// doing ray from lastPosition to currentPosition
								vegRay.origin = lastPosition;
								vegRay.direction = (currentPosition - lastPosition).normalized;
	
								moveIncrement += (currentPosition - lastPosition).magnitude;
								timeIncrement += timeDelta;
								sliceDuration += timeDelta;
								swooshIncrement += timeDelta;
	
								if (sliceDuration > timeLimit)
								{
									endSlice = true;
									sliceDuration = 0.0f;
								}
								
								// playing swoosh sound
								if (thirdPosition != Vector3.up * -10)
								{
									Vector3 v = (thirdPosition - lastPosition);
									if (Vector3.Dot(v.normalized, (lastPosition - currentPosition).normalized) <= 0.0f && swooshIncrement >= swooshTime && Constants.PlaySound)
									{
										int rand = UnityEngine.Random.Range(0, 3);
										Constants.SFXSwooshSource.PlayOneShot(Constants.SFXSwooshes[rand]);
										swooshIncrement = 0.0f;
									}
								}
								
								if (timeIncrement >= idleTime)
								{
									if (moveIncrement <= minMove)
									{
										endSlice = true;
									}
									
									timeIncrement = 0.0f;
									moveIncrement = 0.0f;
								}
								
								// we don't want to do any more finger follow checking if we're ending the slice...
								// we don't want to kill a veggie we just missed
								if (!endSlice)
								{
									if (lastPosition != currentPosition)
									{									
										// Checking for veggie collision
										if (Physics.Raycast(vegRay, out hitInfo, (currentPosition - lastPosition).magnitude, Constants.VeggieCollisionMask))
										{
											hitVeggie = null;
											hitVeggie = hitInfo.collider.transform.parent.GetComponent<Veggie>();
											if (hitVeggie != null && VeggieHits != null && !VeggieHits.Contains(hitVeggie) && Mathf.Abs(hitVeggie.transform.position.y - Constants.Player.MyCam.transform.position.y) < 16.0f)
											{
												// Veggie is selected, and...
												hitVeggie.Select();
												++vegSelectCount;
												Constants.SFXSelectSource.pitch = 1.0f + 0.25f * vegSelectCount;
												Constants.SFXSelectSource.PlayOneShot(Constants.SFXVegSelect1);
												
												// ...add to selected
												VeggieHits.Enqueue(hitVeggie);
											}
										}
									}
								}
								
								else
								{
									thirdPosition = Vector3.up * -10;
									lastPosition = Vector3.up * -10;
									currentPosition = Vector3.up * -10;
									
									sliceStarted = false;
									sliceEnded = true;
								}
							}
							
							// initiating slice - mouse down start...
							else
							{
								if (!sliceEnded)
								{
									VeggieHits.Clear(); //we clear all our veggie hits just in case something got left behind
									
									sliceStarted = true;
									GuiDisplay.DrawSlice = true;
	
									// finding mouse position
									nearPlanePoint = Vector3.right * touchPos.x + Vector3.up * touchPos.y + Vector3.forward * GuiDisplay.camera.nearClipPlane;
									nearPlanePoint = GuiDisplay.camera.ScreenToWorldPoint(nearPlanePoint);
									direction = (nearPlanePoint - GuiDisplay.transform.position).normalized;
									point = nearPlanePoint + direction;
									coefficients = Vector3.right * (direction.x / direction.z) + Vector3.up * (direction.y / direction.z);
									point -= Vector3.forward * point.z + Vector3.up * (point.z * coefficients.y) + Vector3.right * (point.z * coefficients.x);
									currentPosition = point;
	
									vegSelectCount = 0;
								
									// checking for collisions - initial check
									colArray = Physics.OverlapSphere(currentPosition, 0.1f);
									if (colArray != null && colArray.Length > 0 && colArray[0].transform.parent != null)
									{
										hitVeggie = colArray[0].transform.parent.GetComponent<Veggie>();
										if (hitVeggie != null && VeggieHits != null && !VeggieHits.Contains(hitVeggie))
										{
											// Veggie is selected, and...
											hitVeggie.Select();
											++vegSelectCount;
											Constants.SFXSelectSource.pitch = 1.0f;
											Constants.SFXSelectSource.PlayOneShot(Constants.SFXVegSelect1);
											
											// ...add to selected
											VeggieHits.Enqueue(hitVeggie);
										}
									}
								}
							}
						}
						
						// mouse up
						else
						{
							fingerLiftRequired = false;
							if (sliceStarted)
							{
								thirdPosition = Vector3.up * -10;
								lastPosition = Vector3.up * -10;
								currentPosition = Vector3.up * -10;
								
								sliceStarted = false;
								sliceEnded = true;
		
								vegSelectCount = 1;
								sliceDuration = 0.0f;
							}
						}
						
						// setting slice in motion
						if (sliceEnded)
						{
							if (!(Input.GetMouseButtonUp(0)) && VeggieHits.Count > 0)
							{
								fingerLiftRequired = true;
							}
							
							sliceEnded = false;
							movementStarted = true;
	
							GuiDisplay.DrawSlice = false;
							sliceDuration = 0.0f;
						}
						
						// if avatar veggie collision/swiping is true
						if (movementStarted)
						{
							if (VeggieHits != null && VeggieHits.Count > 0)
							{
								avatar.SetSlice();
							}
							VeggieHits.Clear();
							movementStarted = false;
						}
						return;
					}
					
					// no touch
					else
					{
						fingerLiftRequired = false;
						if (sliceStarted)
						{
							thirdPosition = Vector3.up * -10;
							lastPosition = Vector3.up * -10;
							currentPosition = Vector3.up * -10;
							
							sliceStarted = false;
							sliceEnded = true;
						}
						
						// setting slice in motion
						if (sliceEnded)
						{
							if (!(Input.GetMouseButtonUp(0)) && VeggieHits.Count > 0)
							{
								fingerLiftRequired = true;
							}
							
							sliceEnded = false;
							movementStarted = true;
							
							GuiDisplay.DrawSlice = false;
						}
						
						if (movementStarted)
						{
							if (VeggieHits != null && VeggieHits.Count > 0)
							{
								avatar.SetSlice();
							}
							movementStarted = false;
						}
					}
				}
			}
		}
	}
}
