/*
 * Keeps a fixed-size pool of pre-built scene objects for each item kind, and a bool array beside
 * each pool that marks which slots are in use, so items are reused rather than created during
 * play. Initialize must run first: it instantiates every object, parks it at the point
 * Vector3.right*50, hides its effects and moves its hierarchy to Constants.CullLayer. SpawnItem
 * filters the request by game mode, ownership and screen side, then claims the first free slot,
 * places it, shows it and moves it to Constants.ItemLayer; ReleaseItem undoes this and frees the
 * slot. CustomUpdate ticks only the in-use slots. The scan methods test, release or bulk-release
 * slots by their flags, and the shared ScratchitActive flag keeps chance items to one at a time.
 */
using UnityEngine;
using IxvaLia.SpecialItems;

namespace IxvaLia
{
	/// <summary>
	/// All state is static and shared by every caller. The arrays hold references to scene objects
	/// that only Initialize creates, so every other method depends on Initialize having run.
	/// </summary>
	public static class ItemManager
	{
		/// <summary>
		/// Base pool size: every array length below is this value, or this value times a
		/// multiplier.
		/// </summary>
		private const int maxItemCount = 10;
		/// <summary>
		/// Bomb, poison and oni pools have 10 * 13 = 130 slots. A slot index is i*13+j, so the
		/// nested i/j loops below visit indices 0..129 in order, just as one flat loop would.
		/// </summary>
		private const int hazardMultiplier = 13;
		/// <summary>
		/// The coin pool has 10 * 10 = 100 slots, indexed i*10+j the same way.
		/// </summary>
		private const int coinMultiplier = 10;
		/// <summary>
		/// Set when a chance item spawns and cleared when any chance item is released or Initialize
		/// runs. While it is true, SpawnItem refuses further chance items.
		/// </summary>
		public static bool ScratchitActive = false;
		
		//an item array and an active flag array for each type of item
		private static Bomb[] bombArray = new Bomb[maxItemCount*hazardMultiplier];
		/// <summary>
		/// Each kind has an object array and a flag array of the same length. The flag, not the
		/// GameObject's active state, is what every scan in this class consults, so a slot counts
		/// as in use exactly while its flag is true.
		/// </summary>
		private static bool[] bombActiveArray = new bool[maxItemCount*hazardMultiplier];
		
		private static Poison[] poisonArray = new Poison[maxItemCount*hazardMultiplier];
		private static bool[] poisonActiveArray = new bool[maxItemCount*hazardMultiplier];
		
		private static Oni[] oniArray = new Oni[maxItemCount*hazardMultiplier];
		private static bool[] oniActiveArray = new bool[maxItemCount*hazardMultiplier];
		
		/// <summary>
		/// Overhang, tea, leaf, whirlwind, dragon and chance pools have 10 slots. Initialize fills
		/// slots 0..5 from the right-hand prefab and 6..9 from the left-hand one, so at most six
		/// right-side and four left-side items of one kind can be out at once.
		/// </summary>
		private static Overhang[] overhangArray = new Overhang[maxItemCount];
		private static bool[] overhangActiveArray = new bool[maxItemCount];
		
		private static Tea[] teaArray = new Tea[maxItemCount];
		private static bool[] teaActiveArray = new bool[maxItemCount];
		
		private static Leaf[] leafArray = new Leaf[maxItemCount];
		private static bool[] leafActiveArray = new bool[maxItemCount];
		
		private static Whirlwind[] whirlwindArray = new Whirlwind[maxItemCount];
		private static bool[] whirlwindActiveArray = new bool[maxItemCount];
		
		private static Dragon[] dragonArray = new Dragon[maxItemCount];
		private static bool[] dragonActiveArray = new bool[maxItemCount];
		
		/// <summary>
		/// Holds ScratchIt components, which are pooled and spawned under ItemType.chance.
		/// </summary>
		private static ScratchIt[] chanceArray = new ScratchIt[maxItemCount];
		private static bool[] chanceActiveArray = new bool[maxItemCount];
		
		/// <summary>
		/// Coins get the large 100-slot pool and have no left/right split.
		/// </summary>
		private static Coin[] coinArray = new Coin[maxItemCount*coinMultiplier];
		private static bool[] coinActiveArray = new bool[maxItemCount*coinMultiplier];
		
		/// <summary>
		/// Boost, extraTime and extraLife have one prefab each, so any free slot serves any spawn
		/// position.
		/// </summary>
		private static Boost[] boostArray = new Boost[maxItemCount];
		private static bool[] boostActiveArray = new bool[maxItemCount];
		
		private static extraTime[] extraTimeArray = new extraTime[maxItemCount];
		private static bool[] extraTimeActiveArray = new bool[maxItemCount ];
		
		private static extraLife[] extraLifeArray = new extraLife[maxItemCount];
		private static bool[] extraLifeActiveArray = new bool[maxItemCount ];
		
		
		
		
		/// <summary>
		/// Calling this again replaces every reference with newly instantiated objects and clears
		/// every flag.
		/// </summary>
		public static void Initialize () //initialize all of the arrays by instantiating objects
		{
			// Cleared here because SpawnItem gates chance items on this flag; a stale true would
			// block every chance spawn.
			ScratchitActive = false; // the last game's scratch-it went with its scene
			// Each pass of i builds 13 of each hazard, one of each directional and single kind,
			// and 10 coins, so ten passes fill every array exactly.
			for(int i = 0; i < maxItemCount; i ++)
			{
				
				for(int j = 0; j < hazardMultiplier ; j++)
				{
					
					// Each hazard is parked at Vector3.right*50, the same point ReleaseItem
					// returns items to. The bomb is yawed 90 degrees, poison is unrotated and oni
					// is yawed 180.
					bombArray [i*hazardMultiplier+j] = ((GameObject)Object.Instantiate (Constants.bombPrefab, Vector3.right*50, Quaternion.Euler (Vector3.up * 90))).GetComponent<IxvaLia.SpecialItems.Bomb>();
					bombArray[i*hazardMultiplier+j].ArrayPos = i*hazardMultiplier+j;
					bombArray[i*hazardMultiplier+j].type = ItemType.bomb;
					// The bomb starts with its "Particle System" child and its first child hidden.
					// SpawnItem shows the first child again but keeps the particle system off.
					bombArray[i*hazardMultiplier+j].transform.FindChild("Particle System").gameObject.active = false;
					bombArray[i*hazardMultiplier+j].transform.GetChild (0).gameObject.active = false;
					// The layer is applied from the root, so every descendant of the bomb prefab
					// starts on the cull layer.
					setLayer(bombArray[i*hazardMultiplier+j].transform.root.gameObject, Constants.CullLayer);
					bombActiveArray[i*hazardMultiplier+j] = false;
					
					// Poison and oni are found with GetComponentInChildren, so the component may
					// sit below the instantiated root; code that must move the whole object goes
					// through transform.root.
					poisonArray[i*hazardMultiplier+j] = ((GameObject)Object.Instantiate(Constants.poisonWholePrefab, Vector3.right*50, Quaternion.identity)).GetComponentInChildren<IxvaLia.SpecialItems.Poison>();
					poisonArray[i*hazardMultiplier+j].ArrayPos = i*hazardMultiplier+j;
					poisonArray[i*hazardMultiplier+j].type = ItemType.poison;
					poisonArray[i*hazardMultiplier+j].transform.FindChild("effectCloudPoof").gameObject.active = false;
					poisonArray[i*hazardMultiplier+j].transform.FindChild("bubble").gameObject.active = false;
					// Relayering starts at the Poison component's own object, so if that object is
					// below the root, the ancestors above it keep their layer.
					setLayer(poisonArray[i*hazardMultiplier+j].gameObject, Constants.CullLayer);
					poisonActiveArray[i*hazardMultiplier+j] = false;
				
					oniArray[i*hazardMultiplier+j] = ((GameObject)Object.Instantiate(Constants.oniPrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).GetComponentInChildren<IxvaLia.Oni>();
					oniArray[i*hazardMultiplier+j].ArrayPos = i*hazardMultiplier+j;
					oniArray[i*hazardMultiplier+j].type = ItemType.oni;
					oniArray[i*hazardMultiplier+j].transform.FindChild("effectCloudPoof").gameObject.active = false;
					oniArray[i*hazardMultiplier+j].transform.FindChild("bubble").gameObject.active = false;
					setLayer(oniArray[i*hazardMultiplier+j].transform.root.gameObject, Constants.CullLayer);
					// Every hazard flag starts false, so the first spawn of each hazard takes slot
					// 0.
					oniActiveArray[i*hazardMultiplier+j] = false;			
				}
				
				// i <= 5 gives six right-facing slots (0..5, identity rotation), and i = 6..9
				// gives four left-facing slots yawed 180 degrees about Y. SpawnItem tells the two
				// sides apart by that yaw.
				if(i <= 5)
				{
					// The Overhang component is taken from the root's first child. The prefab must
					// keep that shape, or GetComponent returns null and the next line throws.
					overhangArray[i] = ((GameObject)Object.Instantiate(Constants.overhangPrefab, Vector3.right*50, Quaternion.identity)).transform.GetChild(0).GetComponent<IxvaLia.SpecialItems.Overhang>();
				}
				else
				{
					overhangArray[i] = ((GameObject)Object.Instantiate(Constants.leftOverhangPrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).transform.GetChild(0).GetComponent<IxvaLia.SpecialItems.Overhang>();
				}
				// ArrayPos records the slot index, which is the index ReleaseItem expects for this
				// item.
				overhangArray[i].ArrayPos = i;
				overhangArray[i].type = ItemType.overhang;
				// Unlike the other kinds, the whole overhang root is deactivated here. This is why
				// SpawnItem reactivates the root as well as the component's object.
				overhangArray[i].transform.root.gameObject.active = false;
				setLayer(overhangArray[i].transform.root.gameObject, Constants.CullLayer);
				overhangActiveArray[i] = false;
				
				if(i <= 5)
				{
					// The Tea component is reached through two levels of first children and then
					// searched for below them, so the prefab hierarchy must keep that depth.
					teaArray[i] = ((GameObject)Object.Instantiate(Constants.teaPrefab, Vector3.right*50, Quaternion.identity)).transform.GetChild(0).GetChild (0).GetComponentInChildren<IxvaLia.SpecialItems.Tea>();
				}
				else
				{
					teaArray[i] = ((GameObject)Object.Instantiate(Constants.leftTeaPrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).transform.GetChild(0).GetChild (0).GetComponentInChildren<IxvaLia.SpecialItems.Tea>();
				}
				teaArray[i].ArrayPos = i;
				teaArray[i].type = ItemType.tea;
				// effectCloudPoof is looked up on the parent and effectWhirlwind on the
				// component's own transform. FindChild returns null for a missing name, and
				// .gameObject on null throws, so both children must exist.
				teaArray[i].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
				teaArray[i].transform.FindChild("effectWhirlwind").gameObject.active = false;
				// The particle emitter and the Animation are optional; each is switched off only
				// when present.
				if(teaArray[i].GetComponentInChildren<ParticleEmitter>() != null)
				{
					teaArray[i].GetComponentInChildren<ParticleEmitter>().gameObject.active = false;
				}
				// The Animation on the root's first child is disabled, so pooled items stay still
				// until SpawnItem enables it again.
				if(teaArray[i].transform.root.GetChild(0).GetComponent<Animation>() != null)
				{
					teaArray[i].transform.root.GetChild(0).GetComponent<Animation>().enabled = false;
				}
				setLayer(teaArray[i].transform.root.gameObject, Constants.CullLayer);
				teaActiveArray[i] = false;
				
				if(i <= 5)
				{
					// Both leaf prefabs are yawed 180 degrees. Their yaw therefore cannot tell the
					// sides apart, and SpawnItem picks leaf slots by the root's name instead.
					leafArray[i] = ((GameObject)Object.Instantiate(Constants.leafPrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).transform.GetChild(0).GetChild (0).GetComponentInChildren<IxvaLia.SpecialItems.Leaf>();
				}
				else
				{
					leafArray[i] = ((GameObject)Object.Instantiate(Constants.leftLeafPrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).transform.GetChild(0).GetChild (0).GetComponentInChildren<IxvaLia.SpecialItems.Leaf>();
				}
				leafArray[i].ArrayPos = i;
				leafArray[i].type = ItemType.leaf;
				leafArray[i].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
				leafArray[i].transform.FindChild("effectWhirlwind").gameObject.active = false;
				if(leafArray[i].GetComponentInChildren<ParticleEmitter>() != null)
				{
					leafArray[i].GetComponentInChildren<ParticleEmitter>().gameObject.active = false;
				}
				if(leafArray[i].transform.root.GetChild(0).GetComponent<Animation>() != null)
				{
					leafArray[i].transform.root.GetChild(0).GetComponent<Animation>().enabled = false;
				}
				setLayer(leafArray[i].transform.root.gameObject, Constants.CullLayer);
				leafActiveArray[i] = false;
				
				// Whirlwind, dragon and chance follow the same six-right, four-left split and the
				// same effect switch-off as tea.
				if(i <= 5)
				{
					whirlwindArray[i] = ((GameObject)Object.Instantiate(Constants.whirlwindPrefab, Vector3.right*50, Quaternion.identity)).transform.GetChild(0).GetChild(0).GetComponentInChildren<IxvaLia.SpecialItems.Whirlwind>();
				}
				else
				{
					whirlwindArray[i] = ((GameObject)Object.Instantiate(Constants.leftWhirlwindPrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).transform.GetChild(0).GetChild (0).GetComponentInChildren<IxvaLia.SpecialItems.Whirlwind>();
				}
				whirlwindArray[i].ArrayPos = i;
				whirlwindArray[i].type = ItemType.whirlwind;
				whirlwindArray[i].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
				whirlwindArray[i].transform.FindChild("effectWhirlwind").gameObject.active = false;
				if(whirlwindArray[i].GetComponentInChildren<ParticleEmitter>() != null)
				{
					whirlwindArray[i].GetComponentInChildren<ParticleEmitter>().gameObject.active = false;
				}
				if(whirlwindArray[i].transform.root.GetChild(0).GetComponent<Animation>() != null)
				{
					whirlwindArray[i].transform.root.GetChild(0).GetComponent<Animation>().enabled = false;
				}
				setLayer(whirlwindArray[i].transform.root.gameObject, Constants.CullLayer);
				whirlwindActiveArray[i] = false;
				
				if(i <= 5)
				{
					dragonArray[i] = ((GameObject)Object.Instantiate(Constants.dragonPrefab, Vector3.right*50, Quaternion.identity)).transform.GetChild(0).GetChild(0).GetComponentInChildren<IxvaLia.SpecialItems.Dragon>();
				}
				else
				{
					dragonArray[i] = ((GameObject)Object.Instantiate(Constants.leftDragonPrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).transform.GetChild(0).GetChild(0).GetComponentInChildren<IxvaLia.SpecialItems.Dragon>();
				}
				dragonArray[i].ArrayPos = i;
				dragonArray[i].type = ItemType.dragon;
				dragonArray[i].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
				dragonArray[i].transform.FindChild("effectWhirlwind").gameObject.active = false;
				if(dragonArray[i].GetComponentInChildren<ParticleEmitter>() != null)
				{
					dragonArray[i].GetComponentInChildren<ParticleEmitter>().gameObject.active = false;
				}
				if(dragonArray[i].transform.root.GetChild(0).GetComponent<Animation>() != null)
				{
					dragonArray[i].transform.root.GetChild(0).GetComponent<Animation>().enabled = false;
				}
				setLayer(dragonArray[i].transform.root.gameObject, Constants.CullLayer);
				dragonActiveArray[i] = false;
				
				if(i <= 5)
				{
					// The ScratchIt component is searched for from the instantiated root itself,
					// not through first children as tea, leaf, whirlwind and dragon are.
					chanceArray[i] = ((GameObject)Object.Instantiate(Constants.chancePrefab, Vector3.right*50, Quaternion.identity)).GetComponentInChildren<IxvaLia.SpecialItems.ScratchIt>();
				}
				else
				{
					chanceArray[i] = ((GameObject)Object.Instantiate(Constants.leftChancePrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).GetComponentInChildren<IxvaLia.SpecialItems.ScratchIt>();
				}
				chanceArray[i].ArrayPos = i;
				chanceArray[i].type = ItemType.chance;
				chanceArray[i].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
				chanceArray[i].transform.FindChild("effectWhirlwind").gameObject.active = false;
				if(chanceArray[i].GetComponentInChildren<ParticleEmitter>() != null)
				{
					chanceArray[i].GetComponentInChildren<ParticleEmitter>().gameObject.active = false;
				}
				if(chanceArray[i].transform.root.GetChild(0).GetComponent<Animation>() != null)
				{
					chanceArray[i].transform.root.GetChild(0).GetComponent<Animation>().enabled = false;
				}
				setLayer(chanceArray[i].transform.root.gameObject, Constants.CullLayer);
				chanceActiveArray[i] = false;
				
				// Ten coins per pass land in slots i*10+0 through i*10+9, so pass 3 fills slots
				// 30..39.
				for(int j = 0; j < coinMultiplier; j++)
				{
					coinArray[i*coinMultiplier+j] = ((GameObject)Object.Instantiate(Constants.coinPrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).GetComponentInChildren<IxvaLia.SpecialItems.Coin>();
					coinArray[i*coinMultiplier+j].ArrayPos = i*coinMultiplier+j;
					coinArray[i*coinMultiplier+j].type = ItemType.coin;
					coinArray[i*coinMultiplier+j].transform.FindChild("effectCloudPoof").gameObject.active = false;
					// The layer is set from the coin component's object rather than the root;
					// SpawnItem and ReleaseItem do the same, so coins never relayer their root.
					setLayer(coinArray[i*coinMultiplier+j].transform.gameObject, Constants.CullLayer);
					coinActiveArray[i*coinMultiplier+j] = false;
				}
				
				// Boost, extraTime and extraLife are all yawed 180 degrees and have no left-hand
				// variant.
				boostArray[i] = ((GameObject)Object.Instantiate(Constants.boostPrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).GetComponentInChildren<IxvaLia.SpecialItems.Boost>();
				boostArray[i].ArrayPos = i;
				boostArray[i].type= ItemType.boost;
				boostArray[i].transform.FindChild("effectCloudPoof").gameObject.active = false;
				boostArray[i].transform.FindChild("effectWhirlwind").gameObject.active = false;
				setLayer(boostArray[i].transform.gameObject, Constants.CullLayer);
				boostActiveArray[i] = false;
				
				
				extraTimeArray[i] = ((GameObject)Object.Instantiate(Constants.extraTimePrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).GetComponentInChildren<IxvaLia.SpecialItems.extraTime>();
				extraTimeArray[i].ArrayPos = i;
				extraTimeArray[i].type= ItemType.extraTime;
				extraTimeArray[i].transform.FindChild("effectCloudPoof").gameObject.active = false;
				extraTimeArray[i].transform.FindChild("effectWhirlwind").gameObject.active = false;
				setLayer(extraTimeArray[i].transform.gameObject, Constants.CullLayer);
				extraTimeActiveArray[i] = false;
				
				extraLifeArray[i] = ((GameObject)Object.Instantiate(Constants.extraLifePrefab, Vector3.right*50, Quaternion.Euler(Vector3.up * 180))).GetComponentInChildren<IxvaLia.SpecialItems.extraLife>();
				extraLifeArray[i].ArrayPos = i;
				extraLifeArray[i].type= ItemType.extraLife;
				extraLifeArray[i].transform.FindChild("effectCloudPoof").gameObject.active = false;
				extraLifeArray[i].transform.FindChild("effectWhirlwind").gameObject.active = false;
				setLayer(extraLifeArray[i].transform.gameObject, Constants.CullLayer);
				extraLifeActiveArray[i] = false;


			}
			
		}
		
		/// <summary>
		/// Places the item by claiming the first free slot that fits. When the mode, ownership,
		/// side or ScratchitActive rule rejects the request, or every fitting slot is busy, it
		/// returns and nothing changes; the caller gets no sign of this.
		/// </summary>
		public static void SpawnItem (ItemType type, Vector3 position, Quaternion rotation) //spawn an item of type 'type' at 'position'
		{
			// direction is -1 for x < 0 and 1 otherwise, so x = 0 counts as the right side. It
			// selects between right-facing slots (0..5) and left-facing slots (6..9).
			float direction = 1;
			if(position.x < 0)
			{
				direction = -1;
			}
			
			// The mode filters run before the per-type code, so a blocked type never touches its
			// pool or its flags.
			if(Constants.CurrentGameMode == GameMode.Harmony) //if harmony, block all bad items
			{
				if(type == ItemType.bomb || type == ItemType.poison || type == ItemType.oni)
				{
					return; //bad item, slipt the return
				}
			}
			if(Constants.CurrentGameMode == GameMode.FreePlay) //prevents bad items from spawning into freelpay
			{
				if(!(type == ItemType.leaf || type == ItemType.tea))
				{
					return; //bad item, skipt the return
				}
			}
			// Match admits only coin, leaf and chance; a boost requested in Match returns here.
			if(Constants.CurrentGameMode == GameMode.Match)
			{
				if(!(type == ItemType.coin || type == ItemType.leaf || type == ItemType.chance))
				{
					return;
				}
			}
			// Precision blocks only tea and poison, so bombs, oni and the bonus kinds still spawn.
			if(Constants.CurrentGameMode == GameMode.Precision)
			{
				if(type == ItemType.tea || type == ItemType.poison)
				{
					return; //bad item, skipt the return
				}
			}
			
			// position is a struct parameter, so zeroing z flattens every spawned item onto the z
			// = 0 plane without changing the caller's vector.
			position.z = 0;
			
			switch(type)
			{
			// Takes the lowest free index among 0..129. The found flag carries the inner break out
			// of the outer loop; if all 130 slots are busy, nothing spawns.
			case ItemType.bomb:
				for(int i = 0; i < maxItemCount; i++)
				{
					bool found = false;
					for(int j = 0; j < hazardMultiplier; j ++)
					{
						if(!bombActiveArray[i*hazardMultiplier+j])
						{
							// The flag is set first and the object is set up after it. Every scan
							// reads the flag, so the slot is claimed from this point on.
							bombActiveArray[i*hazardMultiplier+j] = true;
							// The root is moved so that the whole prefab follows before it is
							// shown.
							bombArray[i*hazardMultiplier+j].transform.root.position = position;
							bombArray[i*hazardMultiplier+j].gameObject.active = true;
							// The particle system stays off while the first child is shown again.
							// The bomb must have at least two children for GetChild(1) to succeed.
							bombArray[i*hazardMultiplier+j].transform.FindChild("Particle System").gameObject.active = false;
							bombArray[i*hazardMultiplier+j].transform.GetChild (0).gameObject.active = true;
							if(bombArray[i*hazardMultiplier+j].transform.GetChild(1).renderer != null)
							{
								bombArray[i*hazardMultiplier+j].transform.GetChild(1).renderer.enabled = true;
							}
							// The whole hierarchy moves to the item layer. The item's own Active
							// member is set separately from the pool flag.
							setLayer(bombArray[i*hazardMultiplier+j].transform.root.gameObject, Constants.ItemLayer);
							bombArray[i*hazardMultiplier+j].Active = true;
							found = true;
							break;
						}
					}
					if(found)
					{
						break;
					}
				}
				break;
			// Poison uses the same first-free scan; its bubble child is shown and its poof effect
			// stays hidden.
			case ItemType.poison:
				for(int i = 0; i < maxItemCount; i++)
				{
					bool found = false;
					for(int j = 0; j < hazardMultiplier; j ++)
					{
						if(!poisonActiveArray[i*hazardMultiplier+j])
						{
							poisonActiveArray[i*hazardMultiplier+j] = true;
							poisonArray[i*hazardMultiplier+j].transform.root.position = position;
							poisonArray[i*hazardMultiplier+j].gameObject.active = true;
							// This renderer is used without a null check, so the Poison object
							// must carry one.
							poisonArray[i*hazardMultiplier+j].renderer.enabled = true;
							poisonArray[i*hazardMultiplier+j].transform.FindChild("effectCloudPoof").gameObject.active = false;
							poisonArray[i*hazardMultiplier+j].transform.FindChild("bubble").gameObject.active = true;
							setLayer(poisonArray[i*hazardMultiplier+j].transform.root.gameObject, Constants.ItemLayer);
							poisonArray[i*hazardMultiplier+j].Active = true;
							found = true;
							break;
						}
					}
					if(found)
					{
						break;
					}
				}
				break;
			// Oni also enables the Animation on the root's first child when one is present.
			case ItemType.oni:
				for(int i = 0; i < maxItemCount; i++)
				{
					bool found = false;
					for(int j = 0; j < hazardMultiplier; j ++)
					{
						if(!oniActiveArray[i*hazardMultiplier+j])
						{
							oniActiveArray[i*hazardMultiplier+j] = true;
							if(oniArray[i*hazardMultiplier+j].transform.root.GetChild(0).GetComponent<Animation>() != null)
							{
								oniArray[i*hazardMultiplier+j].transform.root.GetChild(0).GetComponent<Animation>().enabled = true;
							}
							oniArray[i*hazardMultiplier+j].transform.root.position = position;
							oniArray[i*hazardMultiplier+j].gameObject.active = true;
							oniArray[i*hazardMultiplier+j].renderer.enabled = true;
							oniArray[i*hazardMultiplier+j].transform.FindChild("effectCloudPoof").gameObject.active = false;
							oniArray[i*hazardMultiplier+j].transform.FindChild("bubble").gameObject.active = true;
							setLayer(oniArray[i*hazardMultiplier+j].transform.root.gameObject, Constants.ItemLayer);
							oniArray[i*hazardMultiplier+j].Active = true;
							found = true;
							break;
						}
					}
					if(found)
					{
						break;
					}
				}
				break;
			// Scans the ten slots for a free one whose facing matches direction. The method
			// returns as soon as one is placed.
			case ItemType.overhang:
				for(int i = 0; i < overhangArray.Length; i++)
				{
					if(!overhangActiveArray[i])
					{
						// A slot is rejected when it is unrotated and direction is -1, or rotated
						// and direction is 1. For example, x = -4 skips slots 0..5 and takes the
						// first free slot in 6..9, while x = 3 takes the first free slot in 0..5.
						// When every slot on the wanted side is busy, nothing spawns, even if the
						// other side has free slots.
						if(!(overhangArray[i].transform.root.rotation.eulerAngles.y == 0 && direction == -1) && !(overhangArray[i].transform.root.rotation.eulerAngles.y != 0 && direction == 1))
						{
							overhangActiveArray[i] = true;
							overhangArray[i].transform.root.position = position;
							overhangArray[i].gameObject.active = true;
							// Both the component's object and the root are activated, because
							// Initialize deactivated the root.
							overhangArray[i].transform.root.gameObject.active = true;
							// When the component has a renderer, its first child is assumed to
							// have one too.
							if(overhangArray[i].renderer != null)
							{
								overhangArray[i].renderer.enabled = true;
								overhangArray[i].transform.GetChild(0).renderer.enabled = true;
							}
							setLayer(overhangArray[i].transform.root.gameObject, Constants.ItemLayer);
							return;
						}
					}
				}
				break;
			case ItemType.tea:
				if(Constants.CurrentGameMode == GameMode.Precision)
				{
				return;
				}
				// Tea uses the same side test as overhang, here after the Precision check.
				for(int i = 0; i < teaArray.Length; i++)
				{
					if(!teaActiveArray[i])
					{	
							if(!(teaArray[i].transform.root.rotation.eulerAngles.y == 0 && direction == -1) && !(teaArray[i].transform.root.rotation.eulerAngles.y != 0 && direction == 1))
						{
							teaActiveArray[i] = true;
							// Every direct child is switched on first. effectCloudPoof sits on the
							// parent, outside this loop, so it is switched off separately below,
							// and effectWhirlwind is set on explicitly.
							for(int j = 0; j < teaArray[i].transform.childCount; j++)
							{
								teaArray[i].transform.GetChild(j).gameObject.active = true;
							}
							if(teaArray[i].transform.root.GetChild(0).GetComponent<Animation>() != null)
							{
								teaArray[i].transform.root.GetChild(0).GetComponent<Animation>().enabled = true;
							}
							// The root is moved, so the whole tea prefab relocates, not just the
							// component.
							teaArray[i].transform.root.position = position;
							teaArray[i].gameObject.active = true;
							teaArray[i].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
							teaArray[i].transform.FindChild("effectWhirlwind").gameObject.active = true;

							if(teaArray[i].renderer != null)
							{
								teaArray[i].renderer.enabled = true;
								teaArray[i].transform.GetChild(0).renderer.enabled = true;
							}
							setLayer(teaArray[i].transform.root.gameObject, Constants.ItemLayer);
							teaArray[i].Active = true;
							return;
						}
					}
				}
				break;
			// Without LeafOwned no leaf spawns in any mode, including FreePlay and Match, where
			// leaf is one of the admitted types.
			case ItemType.leaf:
				if(!AccountManager.LeafOwned)
				{
					return;
				}
				for(int i = 0; i < leafArray.Length; i++)
				{
					if(!leafActiveArray[i])
					{
						// Picks the side by whether the root's name contains "left"
						// (case-sensitive): named-left slots serve x < 0 and the rest serve x >=
						// 0. If no clone's name contains "left", only x >= 0 leaves can spawn; if
						// all do, only x < 0 leaves can.
						if((leafArray[i].transform.root.gameObject.name.Contains("left") && direction == -1) || (!leafArray[i].transform.root.gameObject.name.Contains("left") && direction == 1))
						{
							leafActiveArray[i] = true;
							for(int j = 0; j < leafArray[i].transform.childCount; j++)
							{
								leafArray[i].transform.GetChild(j).gameObject.active = true;
							}
							// In Match the leaf's Animation stays disabled, as Initialize and
							// ReleaseItem left it, and two named meshes are hidden. Other modes
							// enable the Animation and show those meshes.
							if(leafArray[i].transform.root.GetChild(0).GetComponent<Animation>() != null && Constants.CurrentGameMode != GameMode.Match)
							{
								leafArray[i].transform.root.GetChild(0).GetComponent<Animation>().enabled = true;
							}
							if(Constants.CurrentGameMode == GameMode.Match)
							{
								// These lookups need children named pasted__pPlane3 and
								// joint1/pasted__pPlane2 under the root's first child; a missing
								// name throws.
								leafArray[i].transform.root.GetChild(0).FindChild("pasted__pPlane3").renderer.enabled = false;
								leafArray[i].transform.root.GetChild(0).FindChild("joint1").FindChild("pasted__pPlane2").renderer.enabled = false;
							}
							else
							{
								leafArray[i].transform.root.GetChild(0).FindChild("pasted__pPlane3").renderer.enabled = true;
								leafArray[i].transform.root.GetChild(0).FindChild("joint1").FindChild("pasted__pPlane2").renderer.enabled = true;
							}
							leafArray[i].transform.root.position = position;
							leafArray[i].gameObject.active = true;
							leafArray[i].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
							leafArray[i].transform.FindChild("effectWhirlwind").gameObject.active = true;
							if(leafArray[i].renderer != null)
							{
								leafArray[i].renderer.enabled = true;
								leafArray[i].transform.GetChild(0).renderer.enabled = true;
							}
							setLayer(leafArray[i].transform.root.gameObject, Constants.ItemLayer);
							leafArray[i].Active = true;
							return;
						}
					}
				}
				break;
			// Whirlwind needs WhirlwindOwned. Its side test reads position.x directly, but it
			// splits the same way: x < 0 takes rotated slots and x >= 0 takes unrotated ones.
			case ItemType.whirlwind:
				if(!AccountManager.WhirlwindOwned)
				{
					return;
				}
				for(int i = 0; i < whirlwindArray.Length; i++)
				{
					if(!whirlwindActiveArray[i])
					{
						if(!(whirlwindArray[i].transform.root.rotation.eulerAngles.y == 0 && position.x < 0) && !(whirlwindArray[i].transform.root.rotation.eulerAngles.y != 0 && position.x >= 0))
						{
							whirlwindActiveArray[i] = true;
							for(int j = 0; j < whirlwindArray[i].transform.childCount; j++)
							{
								whirlwindArray[i].transform.GetChild(j).gameObject.active = true;
							}
							if(whirlwindArray[i].transform.root.GetChild(0).GetComponent<Animation>() != null)
							{
								whirlwindArray[i].transform.root.GetChild(0).GetComponent<Animation>().enabled = true;
							}
							whirlwindArray[i].transform.root.position = position;
							whirlwindArray[i].gameObject.active = true;
							whirlwindArray[i].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
							whirlwindArray[i].transform.FindChild("effectWhirlwind").gameObject.active = true;
							if(whirlwindArray[i].renderer != null)
							{
								whirlwindArray[i].renderer.enabled = true;
								whirlwindArray[i].transform.GetChild(0).renderer.enabled = true;
							}
							setLayer(whirlwindArray[i].transform.root.gameObject, Constants.ItemLayer);
							whirlwindArray[i].Active = true;
							return;
						}
					}
				}
				break;
			// Dragon needs DragonOwned; it then follows tea's side test and setup.
			case ItemType.dragon:
				if(!AccountManager.DragonOwned)
				{
					return;
				}
				for(int i = 0; i < dragonArray.Length; i++)
				{
					if(!dragonActiveArray[i])
					{
						if(!(dragonArray[i].transform.root.rotation.eulerAngles.y == 0 && direction == -1) && !(dragonArray[i].transform.root.rotation.eulerAngles.y != 0 && direction == 1))
						{
							dragonActiveArray[i] = true;
							for(int j = 0; j < dragonArray[i].transform.childCount; j++)
							{
								dragonArray[i].transform.GetChild(j).gameObject.active = true;
							}
							if(dragonArray[i].transform.root.GetChild(0).GetComponent<Animation>() != null)
							{
								dragonArray[i].transform.root.GetChild(0).GetComponent<Animation>().enabled = true;
							}
							dragonArray[i].transform.root.position = position;
							dragonArray[i].gameObject.active = true;
							dragonArray[i].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
							dragonArray[i].transform.FindChild("effectWhirlwind").gameObject.active = true;
							if(dragonArray[i].renderer != null)
							{
								dragonArray[i].renderer.enabled = true;
								dragonArray[i].transform.GetChild(0).renderer.enabled = true;
							}
							setLayer(dragonArray[i].transform.root.gameObject, Constants.ItemLayer);
							dragonArray[i].Active = true;
							return;
						}
					}
				}
				break;
			// Chance is not gated by ownership. Its side test comes first, then the
			// ScratchitActive gate.
			case ItemType.chance:
				for(int i = 0; i < chanceArray.Length; i++)
				{
					if(!chanceActiveArray[i])
					{
						if(!(chanceArray[i].transform.root.rotation.eulerAngles.y == 0 && direction == -1) && !(chanceArray[i].transform.root.rotation.eulerAngles.y != 0 && direction == 1))
						{
							// While a chance item is out, every matching slot fails this check, so
							// the loop runs to its end and the request is dropped.
							if(!ScratchitActive)
							{
								// The shared flag is raised before the slot is set up and stays up
								// until ReleaseItem frees a chance slot.
								ScratchitActive = true;
								chanceActiveArray[i] = true;
								for(int j = 0; j < chanceArray[i].transform.childCount; j++)
								{
									chanceArray[i].transform.GetChild(j).gameObject.active = true;
								}
								// In Match the same two named meshes are hidden as on the leaf;
								// elsewhere they are shown.
								if(Constants.CurrentGameMode == GameMode.Match)
								{
									chanceArray[i].transform.root.GetChild(0).FindChild("pasted__pPlane3").renderer.enabled = false;
									chanceArray[i].transform.root.GetChild(0).FindChild("joint1").FindChild("pasted__pPlane2").renderer.enabled = false;
								}
								else
								{
									chanceArray[i].transform.root.GetChild(0).FindChild("pasted__pPlane3").renderer.enabled = true;
									chanceArray[i].transform.root.GetChild(0).FindChild("joint1").FindChild("pasted__pPlane2").renderer.enabled = true;
								}
								// This Animation is enabled without a null check, so the chance
								// prefab's root must have a first child carrying an Animation.
								chanceArray[i].transform.root.GetChild(0).GetComponent<Animation>().enabled = true;
								chanceArray[i].transform.root.position = position;
								chanceArray[i].gameObject.active = true;
								chanceArray[i].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
								chanceArray[i].transform.FindChild("effectWhirlwind").gameObject.active = true;
								if(chanceArray[i].renderer != null)
								{
									chanceArray[i].renderer.enabled = true;
									chanceArray[i].transform.GetChild(0).renderer.enabled = true;
								}
								setLayer(chanceArray[i].transform.root.gameObject, Constants.ItemLayer);
								chanceArray[i].Active = true;
								return;
							}
						}
					}
				}
				break;
			// Takes the lowest free slot among 0..99, with breaker leaving both loops. Coins
			// ignore direction.
			case ItemType.coin:
				bool breaker = false;
				for(int i = 0; i < maxItemCount; i++)
				{
					for(int j = 0; j < coinMultiplier; j++)
					{
						if(!coinActiveArray[i*coinMultiplier+j])
						{
							coinActiveArray[i*coinMultiplier+j] = true;
							coinArray[i*coinMultiplier+j].transform.root.position = position;
							coinArray[i*coinMultiplier+j].transform.FindChild("effectCloudPoof").gameObject.active = false;
							coinArray[i*coinMultiplier+j].gameObject.active = true;
							if(coinArray[i*coinMultiplier+j].renderer != null)
							{
								coinArray[i*coinMultiplier+j].renderer.enabled = true;
							}
							// Only the coin component's object and its descendants move to the
							// item layer, matching Initialize and ReleaseItem.
							setLayer(coinArray[i*coinMultiplier+j].gameObject, Constants.ItemLayer);
							coinArray[i*coinMultiplier+j].Active = true;
							breaker = true;
							break;
						}
					}
					if(breaker)
					{
						break;
					}
				}
				break;
			// Takes the lowest free slot among 0..9 with no side test.
			case ItemType.boost:
				
				for(int i = 0; i < maxItemCount; i++)
				{
					if(!boostActiveArray[i])
					{
						boostActiveArray[i] = true;
						for(int j = 0; j < boostArray[i].transform.childCount; j++)
						{
							boostArray[i].transform.GetChild(j).gameObject.active = true;
						}
						boostArray[i].transform.root.position = position;
						boostArray[i].gameObject.active = true;
						boostArray[i].transform.FindChild("effectCloudPoof").gameObject.active = false;
						boostArray[i].transform.FindChild("effectWhirlwind").gameObject.active = true;
						// Each bonus item needs a direct child named pasted__pPlane2 with a
						// renderer; its renderer is switched back on at every spawn.
						boostArray[i].transform.FindChild("pasted__pPlane2").renderer.enabled = true;
						setLayer(boostArray[i].transform.root.gameObject, Constants.ItemLayer);
						boostArray[i].Active = true;
						return;
					}
				}
				break;
			case ItemType.extraTime:
				
				for(int i = 0; i < maxItemCount; i++)
				{
					if(!extraTimeActiveArray[i])
					{
						extraTimeActiveArray[i] = true;
						for(int j = 0; j < extraTimeArray[i].transform.childCount; j++)
						{
							extraTimeArray[i].transform.GetChild(j).gameObject.active = true;
						}
						// extraTime moves its component's own transform rather than the root; if
						// the component sits below the root, only that subtree moves.
						extraTimeArray[i].transform.position = position;
						extraTimeArray[i].gameObject.active = true;
						extraTimeArray[i].transform.FindChild("effectCloudPoof").gameObject.active = false;
						extraTimeArray[i].transform.FindChild("effectWhirlwind").gameObject.active = true;
						extraTimeArray[i].transform.FindChild("pasted__pPlane2").renderer.enabled = true;
						setLayer(extraTimeArray[i].transform.root.gameObject, Constants.ItemLayer);
						extraTimeArray[i].Active = true;
						return;
					}
				}
				break;
			case ItemType.extraLife:
				
				for(int i = 0; i < maxItemCount; i++)
				{
					if(!extraLifeActiveArray[i])
					{
						extraLifeActiveArray[i] = true;
						for(int j = 0; j < extraLifeArray[i].transform.childCount; j++)
						{
							extraLifeArray[i].transform.GetChild(j).gameObject.active = true;
						}
						// extraLife likewise moves only its component's transform.
						extraLifeArray[i].transform.position = position;
						extraLifeArray[i].gameObject.active = true;
						extraLifeArray[i].transform.FindChild("effectCloudPoof").gameObject.active = false;
						extraLifeArray[i].transform.FindChild("effectWhirlwind").gameObject.active = true;
						extraLifeArray[i].transform.FindChild("pasted__pPlane2").renderer.enabled = true;
						setLayer(extraLifeArray[i].transform.root.gameObject, Constants.ItemLayer);
						extraLifeArray[i].Active = true;
						return;
					}
				}
				break;
			// Any other ItemType is ignored.
			default:
				break;
			}
		}
		
		/// <summary>
		/// ArrayPos must be in range for the type's array (0..129 for hazards, 0..99 for coins,
		/// 0..9 otherwise), or an IndexOutOfRangeException is thrown. Releasing a slot that is
		/// already free repeats the parking and leaves its flag false.
		/// </summary>
		public static void ReleaseItem (ItemType type, int ArrayPos) //releases an item of type 'type' at arraypos 'ArrayPos'
		{
			switch(type)
			{
			case ItemType.bomb:
				// The item is parked at the spawn-side point Vector3.right*50, hidden and
				// relayered, and its flag is cleared last. The slot then becomes a candidate for
				// the next SpawnItem, which scans from the lowest index.
				bombArray[ArrayPos].transform.root.position = Vector3.right*50;
				bombArray[ArrayPos].gameObject.active = false;
				bombArray[ArrayPos].transform.GetChild(0).gameObject.active = false;
				setLayer(bombArray[ArrayPos].transform.root.gameObject, Constants.CullLayer);
				bombActiveArray[ArrayPos] = false;
				break;
			case ItemType.poison:
				// Poison is moved through its component's own transform, while SpawnItem moved its
				// root.
				poisonArray[ArrayPos].transform.position = Vector3.right*50;
				poisonArray[ArrayPos].gameObject.active = false;
				poisonArray[ArrayPos].transform.FindChild("effectCloudPoof").gameObject.active = false;
				poisonArray[ArrayPos].transform.FindChild("bubble").gameObject.active = false;
				setLayer(poisonArray[ArrayPos].gameObject, Constants.CullLayer);
				poisonActiveArray[ArrayPos] = false;
				break;
			case ItemType.oni:
				oniArray[ArrayPos].transform.root.position = Vector3.right*50;
				oniArray[ArrayPos].gameObject.active = false;
				oniArray[ArrayPos].transform.FindChild("effectCloudPoof").gameObject.active = false;
				oniArray[ArrayPos].transform.FindChild("bubble").gameObject.active = false;
				// The oni relayer starts from the component's object, not the root that Initialize
				// and SpawnItem use.
				setLayer(oniArray[ArrayPos].transform.gameObject, Constants.CullLayer);
				oniActiveArray[ArrayPos] = false;
				break;
			case ItemType.overhang:
				// Only the overhang component's object is deactivated here; the root stays active.
				// SpawnItem reactivates both, so a later spawn still works.
				overhangArray[ArrayPos].transform.root.position = Vector3.right*50;
				overhangArray[ArrayPos].gameObject.active = false;
				setLayer(overhangArray[ArrayPos].transform.root.gameObject, Constants.CullLayer);
				overhangActiveArray[ArrayPos] = false;
				break;
			case ItemType.tea:
				// Tea, leaf, whirlwind, dragon and chance all hide their effects, the optional
				// emitter and the optional Animation exactly as Initialize did.
				teaArray[ArrayPos].transform.root.position = Vector3.right*50;
				teaArray[ArrayPos].gameObject.active = false;
				teaArray[ArrayPos].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
				teaArray[ArrayPos].transform.FindChild("effectWhirlwind").gameObject.active = false;
				if(teaArray[ArrayPos].GetComponentInChildren<ParticleEmitter>() != null)
				{
					teaArray[ArrayPos].GetComponentInChildren<ParticleEmitter>().gameObject.active = false;
				}
				if(teaArray[ArrayPos].transform.root.GetChild(0).GetComponent<Animation>() != null)
				{
					teaArray[ArrayPos].transform.root.GetChild(0).GetComponent<Animation>().enabled = false;
				}
				setLayer(teaArray[ArrayPos].transform.root.gameObject, Constants.CullLayer);
				teaActiveArray[ArrayPos] = false;
				break;
			case ItemType.leaf:
				leafArray[ArrayPos].transform.root.position = Vector3.right*50;
				leafArray[ArrayPos].gameObject.active = false;
				leafArray[ArrayPos].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
				leafArray[ArrayPos].transform.FindChild("effectWhirlwind").gameObject.active = false;
				if(leafArray[ArrayPos].GetComponentInChildren<ParticleEmitter>() != null)
				{
					leafArray[ArrayPos].GetComponentInChildren<ParticleEmitter>().gameObject.active = false;
				}
				if(leafArray[ArrayPos].transform.root.GetChild(0).GetComponent<Animation>() != null)
				{
					leafArray[ArrayPos].transform.root.GetChild(0).GetComponent<Animation>().enabled = false;
				}
				setLayer(leafArray[ArrayPos].transform.root.gameObject, Constants.CullLayer);
				leafActiveArray[ArrayPos] = false;
				break;
			case ItemType.whirlwind:
				whirlwindArray[ArrayPos].transform.root.position = Vector3.right*50;
				whirlwindArray[ArrayPos].gameObject.active = false;
				whirlwindArray[ArrayPos].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
				whirlwindArray[ArrayPos].transform.FindChild("effectWhirlwind").gameObject.active = false;
				if(whirlwindArray[ArrayPos].GetComponentInChildren<ParticleEmitter>() != null)
				{
					whirlwindArray[ArrayPos].GetComponentInChildren<ParticleEmitter>().gameObject.active = false;
				}
				if(whirlwindArray[ArrayPos].transform.root.GetChild(0).GetComponent<Animation>() != null)
				{
					whirlwindArray[ArrayPos].transform.root.GetChild(0).GetComponent<Animation>().enabled = false;
				}
				setLayer(whirlwindArray[ArrayPos].transform.root.gameObject, Constants.CullLayer);
				whirlwindActiveArray[ArrayPos] = false;
				break;
			case ItemType.dragon:
				dragonArray[ArrayPos].transform.root.position = Vector3.right*50;
				dragonArray[ArrayPos].gameObject.active = false;
				dragonArray[ArrayPos].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
				dragonArray[ArrayPos].transform.FindChild("effectWhirlwind").gameObject.active = false;
				if(dragonArray[ArrayPos].GetComponentInChildren<ParticleEmitter>() != null)
				{
					dragonArray[ArrayPos].GetComponentInChildren<ParticleEmitter>().gameObject.active = false;
				}
				if(dragonArray[ArrayPos].transform.root.GetChild(0).GetComponent<Animation>() != null)
				{
					dragonArray[ArrayPos].transform.root.GetChild(0).GetComponent<Animation>().enabled = false;
				}
				setLayer(dragonArray[ArrayPos].transform.root.gameObject, Constants.CullLayer);
				dragonActiveArray[ArrayPos] = false;
				break;
			case ItemType.chance:
				chanceArray[ArrayPos].transform.root.position = Vector3.right*50;
				chanceArray[ArrayPos].gameObject.active = false;
				chanceArray[ArrayPos].transform.parent.FindChild("effectCloudPoof").gameObject.active = false;
				chanceArray[ArrayPos].transform.FindChild("effectWhirlwind").gameObject.active = false;
				if(chanceArray[ArrayPos].GetComponentInChildren<ParticleEmitter>() != null)
				{
					chanceArray[ArrayPos].GetComponentInChildren<ParticleEmitter>().gameObject.active = false;
				}
				if(chanceArray[ArrayPos].transform.root.GetChild(0).GetComponent<Animation>() != null)
				{
					chanceArray[ArrayPos].transform.root.GetChild(0).GetComponent<Animation>().enabled = false;
				}
				setLayer(chanceArray[ArrayPos].transform.root.gameObject, Constants.CullLayer);
				chanceActiveArray[ArrayPos] = false;
				// Cleared for any chance slot, so the next chance spawn is allowed once any chance
				// item is released.
				ScratchitActive = false;
				break;
			// Coins are parked via the root but relayered only from the component's object.
			case ItemType.coin:
				coinArray[ArrayPos].transform.root.position = Vector3.right*50;
				coinArray[ArrayPos].gameObject.active = false;
				coinArray[ArrayPos].transform.FindChild("effectCloudPoof").gameObject.active = false;
				setLayer(coinArray[ArrayPos].gameObject, Constants.CullLayer);
				coinActiveArray[ArrayPos] = false;
				break;
			// The bonus kinds hide both effects. Their renderer on pasted__pPlane2 is left as it
			// is, since SpawnItem re-enables it each time.
			case ItemType.boost:
				boostArray[ArrayPos].transform.root.position = Vector3.right*50;
				boostArray[ArrayPos].gameObject.active = false;
				boostArray[ArrayPos].transform.FindChild("effectCloudPoof").gameObject.active = false;
				boostArray[ArrayPos].transform.FindChild("effectWhirlwind").gameObject.active = false;
				setLayer(boostArray[ArrayPos].gameObject, Constants.CullLayer);
				boostActiveArray[ArrayPos] = false;
				break;
			case ItemType.extraTime:
				extraTimeArray[ArrayPos].transform.root.position = Vector3.right*50;
				extraTimeArray[ArrayPos].gameObject.active = false;
				extraTimeArray[ArrayPos].transform.FindChild("effectCloudPoof").gameObject.active = false;
				extraTimeArray[ArrayPos].transform.FindChild("effectWhirlwind").gameObject.active = false;
				setLayer(extraTimeArray[ArrayPos].gameObject, Constants.CullLayer);
				extraTimeActiveArray[ArrayPos] = false;
				break;
			case ItemType.extraLife:
				extraLifeArray[ArrayPos].transform.root.position = Vector3.right*50;
				extraLifeArray[ArrayPos].gameObject.active = false;
				extraLifeArray[ArrayPos].transform.FindChild("effectCloudPoof").gameObject.active = false;
				extraLifeArray[ArrayPos].transform.FindChild("effectWhirlwind").gameObject.active = false;
				setLayer(extraLifeArray[ArrayPos].gameObject, Constants.CullLayer);
				extraLifeActiveArray[ArrayPos] = false;
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Ticks each in-use slot once per call. Within each i, the order is hazard slots
		/// i*13..i*13+12, then the single-slot kinds, then coin slots i*10..i*10+9. If a tick
		/// releases some slot, the scan carries on, and a slot released before its turn in this
		/// pass is skipped.
		/// </summary>
		public static void CustomUpdate() //calls custom update on all active items
		{
			for(int i = 0; i < maxItemCount; i ++)
			{

				// The hazard and coin blocks here cover all 130 and 100 indices because i runs
				// 0..9 and j covers each multiplier.
				for(int j = 0; j < hazardMultiplier; j++)
				{

					if(bombActiveArray[i*hazardMultiplier+j])
					{
						bombArray[i*hazardMultiplier+j].CustomUpdate();
					}
					if(poisonActiveArray[i*hazardMultiplier+j])
					{
						poisonArray[i*hazardMultiplier+j].CustomUpdate();
					}
					if(oniActiveArray[i*hazardMultiplier+j])
					{
						oniArray[i*hazardMultiplier+j].CustomUpdate();
					}
					
				}
				if(overhangActiveArray[i])
				{
					overhangArray[i].CustomUpdate();
				}
				if(teaActiveArray[i])
				{
					teaArray[i].CustomUpdate();
				}
				if(leafActiveArray[i])
				{
					leafArray[i].CustomUpdate();
				}
				if(whirlwindActiveArray[i])
				{
					whirlwindArray[i].CustomUpdate();
				}
				if(dragonActiveArray[i])
				{
					dragonArray[i].CustomUpdate();
				}
				if(chanceActiveArray[i])
				{
					chanceArray[i].CustomUpdate();
				}			
				for(int j = 0; j < coinMultiplier; j++)
				{
					if(coinActiveArray[i*coinMultiplier+j])
					{
						coinArray[i*coinMultiplier+j].CustomUpdate();
					}
				}
				
				if(boostActiveArray[i])
				{
					boostArray[i].CustomUpdate();
				}
				
				if(extraTimeActiveArray[i])
				{
					extraTimeArray[i].CustomUpdate();
				}
				if(extraLifeActiveArray[i])
				{
					extraLifeArray[i].CustomUpdate();
				}
			}
		}
		
		/// <summary>
		/// Releases bomb, poison and oni slots whose world y is more than 20 above the player's y.
		/// For example, with the player at y = 5, a bomb at y = 25.1 is released and one at exactly
		/// 25 is kept. Items below the player and all other kinds are not touched. Constants.Player
		/// must be set.
		/// </summary>
		public static void RemoveOffscreenHazards() //so we don't waste time updating offscreen items
		{
			for(int i = 0; i < maxItemCount; i ++)
			{
				for(int j = 0; j < hazardMultiplier; j++)
				{
					// The height is read from the item's component transform, which for bomb and
					// oni may differ from the root that SpawnItem moved.
					if(bombActiveArray[i*hazardMultiplier+j] && bombArray[i*hazardMultiplier+j].transform.position.y > Constants.Player.transform.position.y +20)
					{
						ReleaseItem(ItemType.bomb, i*hazardMultiplier+j);
					}
					if(poisonActiveArray[i*hazardMultiplier+j] && poisonArray[i*hazardMultiplier+j].transform.position.y > Constants.Player.transform.position.y +20)
					{
						ReleaseItem(ItemType.poison, i*hazardMultiplier+j);
					}
					if(oniActiveArray[i*hazardMultiplier+j] && oniArray[i*hazardMultiplier+j].transform.position.y > Constants.Player.transform.position.y +20)
					{
						ReleaseItem(ItemType.oni, i*hazardMultiplier+j);
					}
				}
			}
		}
		
		/// <summary>
		/// Recurses depth-first, so the layer reaches every descendant, not just direct children.
		/// The recursion depth equals the hierarchy depth.
		/// </summary>
		private static void setLayer(GameObject go, int layer) //helper function for changing layers
		{
			go.layer = layer;
			
			for(int i = 0; i < go.transform.childCount; i++)
			{
				setLayer (go.transform.GetChild(i).gameObject, layer);
			}
		}
		/// <summary>
		/// Returns true at the first in-use item whose full 3D distance to pos is at most radius.
		/// Spawned items sit at z = 0, so a nonzero pos.z adds to every distance. Overhang slots
		/// are not checked. A negative radius always gives false.
		/// </summary>
		public static bool CheckActiveItems(Vector3 pos, float radius) //calculate if there are active items within radius of pos
		{
			for(int i = 0; i < bombActiveArray.Length; i++) //these arrays all scanned to see if there is at least one active item no further than radius from pos
			{
				if(bombActiveArray[i])
				{
					Vector3 diff = bombArray[i].transform.position - pos;
					// The boundary is inclusive. For example, with pos at (0,0,0) and radius 2, a
					// coin at (1,1,1) is sqrt(3), about 1.73, away and counts as a hit.
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			for(int i = 0; i < poisonActiveArray.Length; i++)
			{
				if(poisonActiveArray[i])
				{
					Vector3 diff = poisonArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			for(int i = 0; i < oniActiveArray.Length; i++)
			{
				if(oniActiveArray[i])
				{
					Vector3 diff = oniArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			// Chance items are scanned here too, so an out scratch-it can make this return true.
			for(int i = 0; i < chanceActiveArray.Length; i++)
			{
				if(chanceActiveArray[i])
				{
					Vector3 diff = chanceArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			// The coin scan is the longest, at 100 slots. The method's total cost is every pool's
			// length, minus overhang, when nothing is in range.
			for(int i = 0; i < coinActiveArray.Length; i++)
			{
				if(coinActiveArray[i])
				{
					Vector3 diff = coinArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			for(int i = 0; i < dragonActiveArray.Length; i++)
			{
				if(dragonActiveArray[i])
				{
					Vector3 diff = dragonArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			for(int i = 0; i < whirlwindActiveArray.Length; i++)
			{
				if(whirlwindActiveArray[i])
				{
					Vector3 diff = whirlwindArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			for(int i = 0; i < leafActiveArray.Length; i++)
			{
				if(leafActiveArray[i])
				{
					Vector3 diff = leafArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			for(int i = 0; i < teaActiveArray.Length; i++)
			{
				if(teaActiveArray[i])
				{
					Vector3 diff = teaArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			for(int i = 0; i < boostActiveArray.Length; i++)
			{
				if(boostActiveArray[i])
				{
					Vector3 diff = boostArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			for(int i = 0; i < extraTimeActiveArray.Length; i++)
			{
				if(extraTimeActiveArray[i])
				{
					Vector3 diff = extraTimeArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			for(int i = 0; i < extraLifeActiveArray.Length; i++)
			{
				if(extraLifeActiveArray[i])
				{
					Vector3 diff = extraLifeArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						return true;
					}
				}
			}
			
			// Reached only when no scanned, in-use slot lies within radius.
			return false;
		}
		
		/// <summary>
		/// Releases every in-use item, not only the first, whose 3D distance to pos is at most
		/// radius. The same z and boundary rules as CheckActiveItems apply, and overhang slots are
		/// not scanned. Each release clears its flag during the scan, so a slot is released at most
		/// once per call.
		/// </summary>
		public static void RemoveActiveItems (Vector3 pos, float radius)
		{
			for(int i = 0; i < bombActiveArray.Length; i++) //each of these removes any item within radius of pos.
			{
				if(bombActiveArray[i])
				{
					Vector3 diff = bombArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.bomb, i);
					}
				}
			}
			
			for(int i = 0; i < poisonActiveArray.Length; i++)
			{
				if(poisonActiveArray[i])
				{
					Vector3 diff = poisonArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.poison, i);
					}
				}
			}
			
			for(int i = 0; i < oniActiveArray.Length; i++)
			{
				if(oniActiveArray[i])
				{
					Vector3 diff = oniArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.oni, i);
					}
				}
			}
			
			for(int i = 0; i < chanceActiveArray.Length; i++)
			{
				if(chanceActiveArray[i])
				{
					Vector3 diff = chanceArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						// Releasing a chance item here also clears ScratchitActive, so another
						// chance item may spawn right after.
						ReleaseItem(ItemType.chance, i);
					}
				}
			}
			
			for(int i = 0; i < coinActiveArray.Length; i++)
			{
				if(coinActiveArray[i])
				{
					Vector3 diff = coinArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.coin, i);
					}
				}
			}
			
			for(int i = 0; i < dragonActiveArray.Length; i++)
			{
				if(dragonActiveArray[i])
				{
					Vector3 diff = dragonArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.dragon, i);
					}
				}
			}
			
			for(int i = 0; i < whirlwindActiveArray.Length; i++)
			{
				if(whirlwindActiveArray[i])
				{
					Vector3 diff = whirlwindArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.whirlwind, i);
					}
				}
			}
			
			for(int i = 0; i < leafActiveArray.Length; i++)
			{
				if(leafActiveArray[i])
				{
					Vector3 diff = leafArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.leaf, i);
					}
				}
			}
			
			for(int i = 0; i < teaActiveArray.Length; i++)
			{
				if(teaActiveArray[i])
				{
					Vector3 diff = teaArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.tea, i);
					}
				}
			}
			
			for(int i = 0; i < boostActiveArray.Length; i++)
			{
				if(boostActiveArray[i])
				{
					Vector3 diff = boostArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.boost, i);
					}
				}
			}
			
			for(int i = 0; i < extraTimeActiveArray.Length; i++)
			{
				if(extraTimeActiveArray[i])
				{
					Vector3 diff = extraTimeArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.extraTime, i);
					}
				}
			}
			
			for(int i = 0; i < extraLifeActiveArray.Length; i++)
			{
				if(extraLifeActiveArray[i])
				{
					Vector3 diff = extraLifeArray[i].transform.position - pos;
					if(diff.magnitude <= radius)
					{
						ReleaseItem(ItemType.extraLife, i);
					}
				}
			}
		}
		
		/// <summary>
		/// Every loop runs, but only the loop whose kind equals type releases anything; it frees
		/// all of that kind's in-use slots. Overhang has no loop here, so passing it releases
		/// nothing.
		/// </summary>
		public static void ReleaseAllActiveOfType(ItemType type)
		{
			for(int i = 0; i < bombActiveArray.Length; i++) //each of these calls unactiveates every item of its array when it is of the type
			{
				if(type == ItemType.bomb && bombActiveArray[i])
				{
						ReleaseItem(ItemType.bomb, i);
				}
			}
			
			for(int i = 0; i < poisonActiveArray.Length; i++)
			{
				if(type == ItemType.poison && poisonActiveArray[i])
				{
						ReleaseItem(ItemType.poison, i);
				}
			}
			
			for(int i = 0; i < oniActiveArray.Length; i++)
			{
				if(type == ItemType.oni && oniActiveArray[i])
				{
						ReleaseItem(ItemType.oni, i);
					
				}
			}
			
			for(int i = 0; i < chanceActiveArray.Length; i++)
			{
				if(type == ItemType.chance && chanceActiveArray[i])
				{
						// Each chance release clears ScratchitActive.
						ReleaseItem(ItemType.chance, i);
				}
			}
			
			for(int i = 0; i < coinActiveArray.Length; i++)
			{
				if(type == ItemType.coin && coinActiveArray[i])
				{
						ReleaseItem(ItemType.coin, i);
					
				}
			}
			
			for(int i = 0; i < dragonActiveArray.Length; i++)
			{
				if(type == ItemType.dragon && dragonActiveArray[i])
				{
						ReleaseItem(ItemType.dragon, i);
					
				}
			}
			
			for(int i = 0; i < whirlwindActiveArray.Length; i++)
			{
				if(type == ItemType.whirlwind && whirlwindActiveArray[i])
				{
						ReleaseItem(ItemType.whirlwind, i);
				}
			}
			
			for(int i = 0; i < leafActiveArray.Length; i++)
			{
				if(type == ItemType.leaf && leafActiveArray[i])
				{
						ReleaseItem(ItemType.leaf, i);
					
				}
			}
			
			for(int i = 0; i < teaActiveArray.Length; i++)
			{
				if(type == ItemType.tea && teaActiveArray[i])
				{
						ReleaseItem(ItemType.tea, i);
					
				}
			}
			
			for(int i = 0; i < boostActiveArray.Length; i++)
			{
				if(type == ItemType.boost && boostActiveArray[i])
				{
						ReleaseItem(ItemType.boost, i);
				}
			}
			
			for(int i = 0; i < extraTimeActiveArray.Length; i++)
			{
				if(type == ItemType.extraTime && extraTimeActiveArray[i])
				{
						ReleaseItem(ItemType.extraTime, i);
				}
			}
			
			for(int i = 0; i < extraLifeActiveArray.Length; i++)
			{
				if(type == ItemType.extraLife && extraLifeActiveArray[i])
				{
						ReleaseItem(ItemType.extraLife, i);
				}
			}
		}
	}
}
