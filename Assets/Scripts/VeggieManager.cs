/*
 * Keeps fixed-size object pools for ten veggie kinds: one pool of whole Veggie objects and one of
 * SlicedVeggie pieces per kind, each paired with a bool array that marks which slots are in play.
 * Initialize must run first. It instantiates every pooled object, parks it at (50, 0, 0) on the
 * cull layer and marks it free, so later calls only reuse objects and never create or destroy
 * them. SpawnVeggie and SpawnSlicedVeggie claim the lowest free slot, move the object into place
 * and take it off the cull layer; ReleaseVeggie and ReleaseSlicedVeggie undo those steps for a
 * given slot. The slot index, returned by SpawnVeggie and stored on each object as PoolPos, is the
 * handle that IsActive, GetVeggie and the release methods take together with the type.
 * CustomUpdate runs the per-frame update of every in-play object, and GetActiveVeggies collects
 * in-play whole veggies inside a height band.
 */
using System;
using UnityEngine;

namespace IxvaLia
{
    /// <summary>
    /// Manager class for all veggies currently in the game.
    /// </summary>
    public static class VeggieManager
    {
        /// <summary>
        /// Slot i of each pool holds the object made in the i-th pass of Initialize's loop, and
        /// that object's PoolPos is set to i, so the array index doubles as its handle. Until
        /// Initialize runs, every entry is null and any spawn, release or update call on it throws.
        /// </summary>
        private static Veggie[] broccoliPool = new Veggie[maxVeggiesAtOnce];
        /// <summary>
        /// The flag at index i is true exactly while slot i of the matching pool is in play. Only
        /// SpawnVeggie sets it to true; Initialize and ReleaseVeggie set it to false. Every other
        /// whole-veggie pool and flag array below follows the same pairing.
        /// </summary>
        private static bool[] broccoliActiveArray = new bool[maxVeggiesAtOnce];

        private static Veggie[] cabbagePool = new Veggie[maxVeggiesAtOnce];
        private static bool[] cabbageActiveArray = new bool[maxVeggiesAtOnce];

        private static Veggie[] carrotPool = new Veggie[maxVeggiesAtOnce];
        private static bool[] carrotActiveArray = new bool[maxVeggiesAtOnce];

        private static Veggie[] cornPool = new Veggie[maxVeggiesAtOnce];
        private static bool[] cornActiveArray = new bool[maxVeggiesAtOnce];

        private static Veggie[] eggplantPool = new Veggie[maxVeggiesAtOnce];
        private static bool[] eggplantActiveArray = new bool[maxVeggiesAtOnce];

        private static Veggie[] onionPool = new Veggie[maxVeggiesAtOnce];
        private static bool[] onionActiveArray = new bool[maxVeggiesAtOnce];

        private static Veggie[] peapodPool = new Veggie[maxVeggiesAtOnce];
        private static bool[] peapodActiveArray = new bool[maxVeggiesAtOnce];

        private static Veggie[] pepperPool = new Veggie[maxVeggiesAtOnce];
        private static bool[] pepperActiveArray = new bool[maxVeggiesAtOnce];

        private static Veggie[] potatoPool = new Veggie[maxVeggiesAtOnce];
        private static bool[] potatoActiveArray = new bool[maxVeggiesAtOnce];

        private static Veggie[] squashPool = new Veggie[maxVeggiesAtOnce];
        private static bool[] squashActiveArray = new bool[maxVeggiesAtOnce];

        /// <summary>
        /// Sliced pools use the same slot scheme, but SpawnSlicedVeggie claims their slots and
        /// ReleaseSlicedVeggie frees them. IsActive, GetVeggie and GetActiveVeggies never read
        /// these arrays.
        /// </summary>
        private static SlicedVeggie[] broccoliSlicedPool = new SlicedVeggie[maxVeggiesAtOnce];
        private static bool[] broccoliSlicedActiveArray = new bool[maxVeggiesAtOnce];

        private static SlicedVeggie[] cabbageSlicedPool = new SlicedVeggie[maxVeggiesAtOnce];
        private static bool[] cabbageSlicedActiveArray = new bool[maxVeggiesAtOnce];

        private static SlicedVeggie[] carrotSlicedPool = new SlicedVeggie[maxVeggiesAtOnce];
        private static bool[] carrotSlicedActiveArray = new bool[maxVeggiesAtOnce];

        private static SlicedVeggie[] cornSlicedPool = new SlicedVeggie[maxVeggiesAtOnce];
        private static bool[] cornSlicedActiveArray = new bool[maxVeggiesAtOnce];

        private static SlicedVeggie[] eggplantSlicedPool = new SlicedVeggie[maxVeggiesAtOnce];
        private static bool[] eggplantSlicedActiveArray = new bool[maxVeggiesAtOnce];

        private static SlicedVeggie[] onionSlicedPool = new SlicedVeggie[maxVeggiesAtOnce];
        private static bool[] onionSlicedActiveArray = new bool[maxVeggiesAtOnce];

        private static SlicedVeggie[] peapodSlicedPool = new SlicedVeggie[maxVeggiesAtOnce];
        private static bool[] peapodSlicedActiveArray = new bool[maxVeggiesAtOnce];

        private static SlicedVeggie[] pepperSlicedPool = new SlicedVeggie[maxVeggiesAtOnce];
        private static bool[] pepperSlicedActiveArray = new bool[maxVeggiesAtOnce];

        private static SlicedVeggie[] potatoSlicedPool = new SlicedVeggie[maxVeggiesAtOnce];
        private static bool[] potatoSlicedActiveArray = new bool[maxVeggiesAtOnce];

        private static SlicedVeggie[] squashSlicedPool = new SlicedVeggie[maxVeggiesAtOnce];
        private static bool[] squashSlicedActiveArray = new bool[maxVeggiesAtOnce];

        /// <summary>
        /// This constant sizes all twenty pools and all twenty flag arrays. The field initializers
        /// above can use it even though it is declared later, because a const is a compile-time
        /// value. With 40, Initialize creates 20 × 40 = 800 objects. GetActiveVeggies uses a fixed
        /// 400-entry buffer, which equals ten whole pools of 40 slots each.
        /// </summary>
        private const int maxVeggiesAtOnce = 40;

        /// <summary>
        /// Fills all veggie pools.
        /// </summary>
        public static void Initialize()
        {
            // Each pass fills slot i of all twenty pools. After the loop, every pool is full and
            // every flag is false. The whole cost of instantiation is paid here rather than during
            // play.
            for (int i = 0; i < maxVeggiesAtOnce; i ++)
            {
                // The prefab is loaded by resource name and the instantiated Object is cast to
                // GameObject before its Veggie component is fetched. Each object starts at (50, 0,
                // 0), the same parking spot ReleaseVeggie moves it back to.
                broccoliPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("broccoliWholePrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<Veggie>();
                // Broccoli is the only whole kind scaled to 0.8; its sliced pieces get the same
                // 0.8 below. Every other kind keeps unit scale.
                broccoliPool[i].transform.localScale = Vector3.one * 0.8f;
                // PoolPos stores the slot index. This is the same value that ReleaseVeggie,
                // IsActive, GetVeggie and the player's RemoveVeggie take alongside the type.
                broccoliPool[i].PoolPos = i;
                broccoliPool[i].type = VeggieType.broccoli;
                // FindCollision has to run before the next line, because that line reads
                // CollisionChild. The child stays switched off while the veggie is parked;
                // SpawnVeggie switches it on and ReleaseVeggie switches it off again.
                broccoliPool[i].FindCollision();
                broccoliPool[i].CollisionChild.active = false;
                // The whole hierarchy under the root goes onto the cull layer. This matches the
                // parked state that ReleaseVeggie restores.
                setLayer(broccoliPool[i].transform.root.gameObject, Constants.CullLayer);
                // Marks the slot free, which is the only condition SpawnVeggie checks when
                // choosing a slot.
                broccoliActiveArray[i] = false;

                // Cabbage, and each whole kind after it, repeats the broccoli steps with unit
                // scale, using its own prefab name and VeggieType.
                cabbagePool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("cabbageWholePrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<Veggie>();
                cabbagePool[i].transform.localScale = Vector3.one;
                cabbagePool[i].PoolPos = i;
                cabbagePool[i].type = VeggieType.cabbage;
                cabbagePool[i].FindCollision();
                cabbagePool[i].CollisionChild.active = false;
                setLayer(cabbagePool[i].transform.root.gameObject, Constants.CullLayer);
                cabbageActiveArray[i] = false;

                carrotPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("carrotWholePrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<Veggie>();
                carrotPool[i].transform.localScale = Vector3.one;
                carrotPool[i].PoolPos = i;
                carrotPool[i].type = VeggieType.carrot;
                carrotPool[i].FindCollision();
                carrotPool[i].CollisionChild.active = false;
                setLayer(carrotPool[i].transform.root.gameObject, Constants.CullLayer);
                carrotActiveArray[i] = false;

                cornPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("cornWholePrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<Veggie>();
                cornPool[i].transform.localScale = Vector3.one;
                cornPool[i].PoolPos = i;
                cornPool[i].type = VeggieType.corn;
                cornPool[i].FindCollision();
                cornPool[i].CollisionChild.active = false;
                setLayer(cornPool[i].transform.root.gameObject, Constants.CullLayer);
                cornActiveArray[i] = false;

                eggplantPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("eggplantWholePrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<Veggie>();
                eggplantPool[i].transform.localScale = Vector3.one;
                eggplantPool[i].PoolPos = i;
                eggplantPool[i].type = VeggieType.eggplant;
                eggplantPool[i].FindCollision();
                eggplantPool[i].CollisionChild.active = false;
                setLayer(eggplantPool[i].transform.root.gameObject, Constants.CullLayer);
                eggplantActiveArray[i] = false;

                onionPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("onionWholePrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<Veggie>();
                onionPool[i].transform.localScale = Vector3.one;
                onionPool[i].PoolPos = i;
                onionPool[i].type = VeggieType.onion;
                onionPool[i].FindCollision();
                onionPool[i].CollisionChild.active = false;
                setLayer(onionPool[i].transform.root.gameObject, Constants.CullLayer);
                onionActiveArray[i] = false;

                peapodPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("peapodWholePrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<Veggie>();
                peapodPool[i].transform.localScale = Vector3.one;
                peapodPool[i].PoolPos = i;
                peapodPool[i].type = VeggieType.peapod;
                peapodPool[i].FindCollision();
                peapodPool[i].CollisionChild.active = false;
                setLayer(peapodPool[i].transform.root.gameObject, Constants.CullLayer);
                peapodActiveArray[i] = false;

                pepperPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("pepperWholePrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<Veggie>();
                pepperPool[i].transform.localScale = Vector3.one;
                pepperPool[i].PoolPos = i;
                pepperPool[i].type = VeggieType.pepper;
                pepperPool[i].FindCollision();
                pepperPool[i].CollisionChild.active = false;
                setLayer(pepperPool[i].transform.root.gameObject, Constants.CullLayer);
                pepperActiveArray[i] = false;

                potatoPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("potatoWholePrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<Veggie>();
                potatoPool[i].transform.localScale = Vector3.one;
                potatoPool[i].PoolPos = i;
                potatoPool[i].type = VeggieType.potato;
                potatoPool[i].FindCollision();
                potatoPool[i].CollisionChild.active = false;
                setLayer(potatoPool[i].transform.root.gameObject, Constants.CullLayer);
                potatoActiveArray[i] = false;

                squashPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("squashWholePrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<Veggie>();
                squashPool[i].transform.localScale = Vector3.one;
                squashPool[i].PoolPos = i;
                squashPool[i].type = VeggieType.squash;
                squashPool[i].FindCollision();
                squashPool[i].CollisionChild.active = false;
                setLayer(squashPool[i].transform.root.gameObject, Constants.CullLayer);
                squashActiveArray[i] = false;

                // Sliced pieces are loaded from their own prefabs and fetched as SlicedVeggie.
                // They get no FindCollision or CollisionChild setup.
                broccoliSlicedPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("broccoliSlicedPrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<SlicedVeggie>();
                // Every sliced prefab, not only the squash one, has its direct child named
                // "Squash" turned off. Transform lookups by name return null when no such child
                // exists, so each sliced prefab needs that child or the .gameObject access throws.
                broccoliSlicedPool[i].transform.FindChild("Squash").gameObject.active = false;
                // Matches the 0.8 scale of whole broccoli; the other sliced kinds below keep unit
                // scale.
                broccoliSlicedPool[i].transform.localScale = Vector3.one * 0.8f;
                broccoliSlicedPool[i].PoolPos = i;
                broccoliSlicedPool[i].type = VeggieType.broccoli;
                // Sliced pieces also start on the cull layer. SpawnSlicedVeggie later moves them
                // to layer 0, not to VeggieLayer.
                setLayer(broccoliSlicedPool[i].transform.root.gameObject, Constants.CullLayer);
                broccoliSlicedActiveArray[i] = false;

                // The remaining sliced kinds repeat the broccoli steps: hide the "Squash" child,
                // set the scale, store the slot and type, cull the layer, and mark the slot free.
                cabbageSlicedPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("cabbageSlicedPrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<SlicedVeggie>();
                cabbageSlicedPool[i].transform.FindChild("Squash").gameObject.active = false;
                cabbageSlicedPool[i].transform.localScale = Vector3.one;
                cabbageSlicedPool[i].PoolPos = i;
                cabbageSlicedPool[i].type = VeggieType.cabbage;
                setLayer(cabbageSlicedPool[i].transform.root.gameObject, Constants.CullLayer);
                cabbageSlicedActiveArray[i] = false;

                carrotSlicedPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("carrotSlicedPrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<SlicedVeggie>();
                carrotSlicedPool[i].transform.FindChild("Squash").gameObject.active = false;
                carrotSlicedPool[i].transform.localScale = Vector3.one;
                carrotSlicedPool[i].PoolPos = i;
                carrotSlicedPool[i].type = VeggieType.carrot;
                setLayer(carrotSlicedPool[i].transform.root.gameObject, Constants.CullLayer);
                carrotSlicedActiveArray[i] = false;

                cornSlicedPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("cornSlicedPrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<SlicedVeggie>();
                cornSlicedPool[i].transform.FindChild("Squash").gameObject.active = false;
                cornSlicedPool[i].transform.localScale = Vector3.one;
                cornSlicedPool[i].PoolPos = i;
                cornSlicedPool[i].type = VeggieType.corn;
                setLayer(cornSlicedPool[i].transform.root.gameObject, Constants.CullLayer);
                cornSlicedActiveArray[i] = false;

                eggplantSlicedPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("eggplantSlicedPrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<SlicedVeggie>();
                eggplantSlicedPool[i].transform.FindChild("Squash").gameObject.active = false;
                eggplantSlicedPool[i].transform.localScale = Vector3.one;
                eggplantSlicedPool[i].PoolPos = i;
                eggplantSlicedPool[i].type = VeggieType.eggplant;
                setLayer(eggplantSlicedPool[i].transform.root.gameObject, Constants.CullLayer);
                eggplantSlicedActiveArray[i] = false;

                onionSlicedPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("onionSlicedPrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<SlicedVeggie>();
                onionSlicedPool[i].transform.FindChild("Squash").gameObject.active = false;
                onionSlicedPool[i].transform.localScale = Vector3.one;
                onionSlicedPool[i].PoolPos = i;
                onionSlicedPool[i].type = VeggieType.onion;
                setLayer(onionSlicedPool[i].transform.root.gameObject, Constants.CullLayer);
                onionSlicedActiveArray[i] = false;

                peapodSlicedPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("peapodSlicedPrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<SlicedVeggie>();
                peapodSlicedPool[i].transform.FindChild("Squash").gameObject.active = false;
                peapodSlicedPool[i].transform.localScale = Vector3.one;
                peapodSlicedPool[i].PoolPos = i;
                peapodSlicedPool[i].type = VeggieType.peapod;
                setLayer(peapodSlicedPool[i].transform.root.gameObject, Constants.CullLayer);
                peapodSlicedActiveArray[i] = false;

                pepperSlicedPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("pepperSlicedPrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<SlicedVeggie>();
                pepperSlicedPool[i].transform.FindChild("Squash").gameObject.active = false;
                pepperSlicedPool[i].transform.localScale = Vector3.one;
                pepperSlicedPool[i].PoolPos = i;
                pepperSlicedPool[i].type = VeggieType.pepper;
                setLayer(pepperSlicedPool[i].transform.root.gameObject, Constants.CullLayer);
                pepperSlicedActiveArray[i] = false;

                potatoSlicedPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("potatoSlicedPrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<SlicedVeggie>();
                potatoSlicedPool[i].transform.FindChild("Squash").gameObject.active = false;
                potatoSlicedPool[i].transform.localScale = Vector3.one;
                potatoSlicedPool[i].PoolPos = i;
                potatoSlicedPool[i].type = VeggieType.potato;
                setLayer(potatoSlicedPool[i].transform.root.gameObject, Constants.CullLayer);
                potatoSlicedActiveArray[i] = false;

                squashSlicedPool[i] = ((GameObject)MonoBehaviour.Instantiate(Resources.Load("squashSlicedPrefab"),
                    Vector3.right * 50f, Quaternion.identity)).GetComponent<SlicedVeggie>();
                squashSlicedPool[i].transform.FindChild("Squash").gameObject.active = false;
                squashSlicedPool[i].transform.localScale = Vector3.one;
                squashSlicedPool[i].PoolPos = i;
                squashSlicedPool[i].type = VeggieType.squash;
                setLayer(squashSlicedPool[i].transform.root.gameObject, Constants.CullLayer);
                squashSlicedActiveArray[i] = false;
            }
        }

        /// <summary>
        /// Spawn a new veggie to be a part of play procedures.
        /// </summary>
        /// <param name="type">Type of veggie to spawn.</param>
        /// <param name="position">Position to spawn the veggie.</param>
        /// <param name="matchMapPos">Desired location for veggie to go during score with multiplier action.</param>
        /// <returns>Index location of pool the veggie is spawned from.</returns>
        public static int SpawnVeggie(VeggieType type, Vector3 position, int matchMapPos = -1)
        {
            // Stays -1 in three cases: the overlap test blocks the spawn, the type matches no
            // case, or all 40 slots of that kind are taken. ReleaseVeggie, IsActive and GetVeggie
            // index arrays directly and throw on -1, so callers must check the result before
            // passing it on.
            int chosen = -1;

            // Outside Match mode, a spawn is refused if any collider covered by the default layer
            // mask lies within 2.3 units of position. Because || short-circuits, the mode is only
            // read when that test finds a collider. In Match mode a veggie can therefore be placed
            // where colliders already are.
            if (!Physics.CheckSphere(position, 2.3f) ||
                Constants.CurrentGameMode == GameMode.Match)
            {
                switch (type)
                {
                    case VeggieType.broccoli:
                        // First-fit scan: the lowest free index wins. For example, with slots 0
                        // and 1 in play and slot 2 free, the veggie takes slot 2 and 2 is
                        // returned. The inner break stops after one claim, and the break after the
                        // loop leaves the switch.
                        for (int i = 0; i < maxVeggiesAtOnce; i++)
                        {
                            if (!broccoliActiveArray[i])
                            {
                                // The slot is flagged first. The object is then placed, its
                                // collision is switched on and its hierarchy moves onto
                                // VeggieLayer, which reverses the parked state set by Initialize
                                // or ReleaseVeggie.
                                broccoliActiveArray[i] = true;
                                broccoliPool[i].transform.position = position;
                                broccoliPool[i].CollisionChild.active = true;
                                setLayer(broccoliPool[i].transform.root.gameObject, Constants.VeggieLayer);
                                // Stores the caller's target, which is -1 when the argument is
                                // omitted. Nothing here reads it back; ReleaseVeggie leaves it in
                                // place until the next spawn overwrites it.
                                broccoliPool[i].matchMapPos = matchMapPos;
                                chosen = i;
                                // Deselect is called on every reuse, so the spawned veggie starts
                                // from the deselected state whatever happened to the object
                                // before.
                                broccoliPool[i].Deselect();

                                // If the reused object is still in the player's DashVeggies, it is
                                // removed by slot index and type, so a fresh spawn does not start
                                // out in that list.
                                if (Constants.Player.DashVeggies.Contains(broccoliPool[i]))
                                    Constants.Player.RemoveVeggie(i, VeggieType.broccoli);

                                break;
                            }
                        }
                        break;

                    // Cabbage and every later case repeat the broccoli steps exactly against their
                    // own pool and flag array, with the matching VeggieType passed to
                    // RemoveVeggie.
                    case VeggieType.cabbage:
                        for (int i = 0; i < maxVeggiesAtOnce; i++)
                        {
                            if (!cabbageActiveArray[i])
                            {
                                cabbageActiveArray[i] = true;
                                cabbagePool[i].transform.position = position;
                                cabbagePool[i].CollisionChild.active = true;
                                setLayer(cabbagePool[i].transform.root.gameObject, Constants.VeggieLayer);
                                cabbagePool[i].matchMapPos = matchMapPos;
                                chosen = i;
                                cabbagePool[i].Deselect();

                                if (Constants.Player.DashVeggies.Contains(cabbagePool[i]))
                                    Constants.Player.RemoveVeggie(i, VeggieType.cabbage);

                                break;
                            }
                        }
                        break;

                    case VeggieType.carrot:
                        for (int i = 0; i < maxVeggiesAtOnce; i++)
                        {
                            if (!carrotActiveArray[i])
                            {
                                carrotActiveArray[i] = true;
                                carrotPool[i].transform.position = position;
                                carrotPool[i].CollisionChild.active = true;
                                setLayer(carrotPool[i].transform.root.gameObject, Constants.VeggieLayer);
                                carrotPool[i].matchMapPos = matchMapPos;
                                chosen = i;
                                carrotPool[i].Deselect();

                                if (Constants.Player.DashVeggies.Contains(carrotPool[i]))
                                    Constants.Player.RemoveVeggie(i, VeggieType.carrot);

                                break;
                            }
                        }
                        break;

                    case VeggieType.corn:
                        for (int i = 0; i < maxVeggiesAtOnce; i++)
                        {
                            if (!cornActiveArray[i])
                            {
                                cornActiveArray[i] = true;
                                cornPool[i].transform.position = position;
                                cornPool[i].CollisionChild.active = true;
                                setLayer(cornPool[i].transform.root.gameObject, Constants.VeggieLayer);
                                cornPool[i].matchMapPos = matchMapPos;
                                chosen = i;
                                cornPool[i].Deselect();

                                if (Constants.Player.DashVeggies.Contains(cornPool[i]))
                                    Constants.Player.RemoveVeggie(i, VeggieType.corn);

                                break;
                            }
                        }
                        break;

                    case VeggieType.eggplant:
                        for (int i = 0; i < maxVeggiesAtOnce; i++)
                        {
                            if (!eggplantActiveArray[i])
                            {
                                eggplantActiveArray[i] = true;
                                eggplantPool[i].transform.position = position;
                                eggplantPool[i].CollisionChild.active = true;
                                setLayer(eggplantPool[i].transform.root.gameObject, Constants.VeggieLayer);
                                eggplantPool[i].matchMapPos = matchMapPos;
                                chosen = i;
                                eggplantPool[i].Deselect();

                                if (Constants.Player.DashVeggies.Contains(eggplantPool[i]))
                                    Constants.Player.RemoveVeggie(i, VeggieType.eggplant);

                                break;
                            }
                        }
                        break;

                    case VeggieType.onion:
                        for (int i = 0; i < maxVeggiesAtOnce; i++)
                        {
                            if (!onionActiveArray[i])
                            {
                                onionActiveArray[i] = true;
                                onionPool[i].transform.position = position;
                                onionPool[i].CollisionChild.active = true;
                                setLayer(onionPool[i].transform.root.gameObject, Constants.VeggieLayer);
                                onionPool[i].matchMapPos = matchMapPos;
                                chosen = i;
                                onionPool[i].Deselect();

                                if (Constants.Player.DashVeggies.Contains(onionPool[i]))
                                    Constants.Player.RemoveVeggie(i, VeggieType.onion);

                                break;
                            }
                        }
                        break;

                    case VeggieType.peapod:
                        for (int i = 0; i < maxVeggiesAtOnce; i++)
                        {
                            if (!peapodActiveArray[i])
                            {
                                peapodActiveArray[i] = true;
                                peapodPool[i].transform.position = position;
                                peapodPool[i].CollisionChild.active = true;
                                setLayer(peapodPool[i].transform.root.gameObject, Constants.VeggieLayer);
                                peapodPool[i].matchMapPos = matchMapPos;
                                chosen = i;
                                peapodPool[i].Deselect();

                                if (Constants.Player.DashVeggies.Contains(peapodPool[i]))
                                    Constants.Player.RemoveVeggie(i, VeggieType.peapod);

                                break;
                            }
                        }
                        break;

                    case VeggieType.pepper:
                        for (int i = 0; i < maxVeggiesAtOnce; i++)
                        {
                            if (!pepperActiveArray[i])
                            {
                                pepperActiveArray[i] = true;
                                pepperPool[i].transform.position = position;
                                pepperPool[i].CollisionChild.active = true;
                                setLayer(pepperPool[i].transform.root.gameObject, Constants.VeggieLayer);
                                pepperPool[i].matchMapPos = matchMapPos;
                                chosen = i;
                                pepperPool[i].Deselect();

                                if (Constants.Player.DashVeggies.Contains(pepperPool[i]))
                                    Constants.Player.RemoveVeggie(i, VeggieType.pepper);

                                break;
                            }
                        }
                        break;

                    case VeggieType.potato:
                        for (int i = 0; i < maxVeggiesAtOnce; i++)
                        {
                            if (!potatoActiveArray[i])
                            {
                                potatoActiveArray[i] = true;
                                potatoPool[i].transform.position = position;
                                potatoPool[i].CollisionChild.active = true;
                                setLayer(potatoPool[i].transform.root.gameObject, Constants.VeggieLayer);
                                potatoPool[i].matchMapPos = matchMapPos;
                                chosen = i;
                                potatoPool[i].Deselect();

                                if (Constants.Player.DashVeggies.Contains(potatoPool[i]))
                                    Constants.Player.RemoveVeggie(i, VeggieType.potato);

                                break;
                            }
                        }
                        break;

                    case VeggieType.squash:
                        for (int i = 0; i < maxVeggiesAtOnce; i++)
                        {
                            if (!squashActiveArray[i])
                            {
                                squashActiveArray[i] = true;
                                squashPool[i].transform.position = position;
                                squashPool[i].CollisionChild.active = true;
                                setLayer(squashPool[i].transform.root.gameObject, Constants.VeggieLayer);
                                squashPool[i].matchMapPos = matchMapPos;
                                chosen = i;
                                squashPool[i].Deselect();

                                if (Constants.Player.DashVeggies.Contains(squashPool[i]))
                                    Constants.Player.RemoveVeggie(i, VeggieType.squash);

                                break;
                            }
                        }
                        break;

                    // A type with no case claims nothing and leaves chosen at -1.
                    default:
                        break;
                }
            }

            // The result is the claimed slot in the range 0 to 39, or -1 when nothing was spawned.
            return chosen;
        }

        /// <summary>
        /// Spawn a new, free floating veggie piece.
        /// </summary>
        /// <param name="type">Type of veggie.</param>
        /// <param name="position">Position to spawn the veggie.</param>
        public static void SpawnSlicedVeggie(VeggieType type, Vector3 position)
        {
            // Pieces requested with |x| greater than 6 are dropped before any slot is claimed. For
            // example, x = -6.5 returns at once, while x = 6.0 goes on. Unlike SpawnVeggie, this
            // method runs no overlap test and returns nothing, so a caller cannot tell whether a
            // piece appeared.
            if (Mathf.Abs(position.x) > 6.0f) return;

            switch (type)
            {
                case VeggieType.broccoli:
                    // Same first-fit scan as SpawnVeggie. When all 40 pieces of the kind are in
                    // play, the loop ends without effect and no piece is spawned.
                    for (int i = 0; i < maxVeggiesAtOnce; i ++)
                    {
                        if (!broccoliSlicedActiveArray[i])
                        {
                            broccoliSlicedActiveArray[i] = true;
                            // Position is set before the piece's own Initialize call, and the
                            // layer change comes after it.
                            broccoliSlicedPool[i].transform.position = position;

                            broccoliSlicedPool[i].Initialize();

                            // Layer 0 is the Default layer. Sliced pieces go there rather than to
                            // VeggieLayer, which whole veggies use.
                            setLayer(broccoliSlicedPool[i].transform.root.gameObject, 0);

                            break;
                        }
                    }
                    break;

                // Cabbage and every later case repeat the broccoli steps against their own sliced
                // pool and flag array.
                case VeggieType.cabbage:
                    for (int i = 0; i < maxVeggiesAtOnce; i ++)
                    {
                        if (!cabbageSlicedActiveArray[i])
                        {
                            cabbageSlicedActiveArray[i] = true;
                            cabbageSlicedPool[i].transform.position = position;

                            cabbageSlicedPool[i].Initialize();

                            setLayer(cabbageSlicedPool[i].transform.root.gameObject, 0);

                            break;
                        }
                    }
                    break;

                case VeggieType.carrot:
                    for (int i = 0; i < maxVeggiesAtOnce; i ++)
                    {
                        if (!carrotSlicedActiveArray[i])
                        {
                            carrotSlicedActiveArray[i] = true;
                            carrotSlicedPool[i].transform.position = position;

                            carrotSlicedPool[i].Initialize();

                            setLayer(carrotSlicedPool[i].transform.root.gameObject, 0);

                            break;
                        }
                    }
                    break;

                case VeggieType.corn:
                    for (int i = 0; i < maxVeggiesAtOnce; i ++)
                    {
                        if (!cornSlicedActiveArray[i])
                        {
                            cornSlicedActiveArray[i] = true;
                            cornSlicedPool[i].transform.position = position;

                            cornSlicedPool[i].Initialize();

                            setLayer(cornSlicedPool[i].transform.root.gameObject, 0);

                            break;
                        }
                    }
                    break;

                case VeggieType.eggplant:
                    for (int i = 0; i < maxVeggiesAtOnce; i ++)
                    {
                        if (!eggplantSlicedActiveArray[i])
                        {
                            eggplantSlicedActiveArray[i] = true;
                            eggplantSlicedPool[i].transform.position = position;

                            eggplantSlicedPool[i].Initialize();

                            setLayer(eggplantSlicedPool[i].transform.root.gameObject, 0);

                            break;
                        }
                    }
                    break;

                case VeggieType.onion:
                    for (int i = 0; i < maxVeggiesAtOnce; i ++)
                    {
                        if (!onionSlicedActiveArray[i])
                        {
                            onionSlicedActiveArray[i] = true;
                            onionSlicedPool[i].transform.position = position;

                            onionSlicedPool[i].Initialize();

                            setLayer(onionSlicedPool[i].transform.root.gameObject, 0);

                            break;
                        }
                    }
                    break;

                case VeggieType.peapod:
                    for (int i = 0; i < maxVeggiesAtOnce; i ++)
                    {
                        if (!peapodSlicedActiveArray[i])
                        {
                            peapodSlicedActiveArray[i] = true;
                            peapodSlicedPool[i].transform.position = position;

                            peapodSlicedPool[i].Initialize();

                            setLayer(peapodSlicedPool[i].transform.root.gameObject, 0);

                            break;
                        }
                    }
                    break;

                case VeggieType.pepper:
                    for (int i = 0; i < maxVeggiesAtOnce; i ++)
                    {
                        if (!pepperSlicedActiveArray[i])
                        {
                            pepperSlicedActiveArray[i] = true;
                            pepperSlicedPool[i].transform.position = position;

                            pepperSlicedPool[i].Initialize();

                            setLayer(pepperSlicedPool[i].transform.root.gameObject, 0);

                            break;
                        }
                    }
                    break;

                case VeggieType.potato:
                    for (int i = 0; i < maxVeggiesAtOnce; i ++)
                    {
                        if (!potatoSlicedActiveArray[i])
                        {
                            potatoSlicedActiveArray[i] = true;
                            potatoSlicedPool[i].transform.position = position;

                            potatoSlicedPool[i].Initialize();

                            setLayer(potatoSlicedPool[i].transform.root.gameObject, 0);

                            break;
                        }
                    }
                    break;

                case VeggieType.squash:
                    for (int i = 0; i < maxVeggiesAtOnce; i ++)
                    {
                        if (!squashSlicedActiveArray[i])
                        {
                            squashSlicedActiveArray[i] = true;
                            squashSlicedPool[i].transform.position = position;

                            squashSlicedPool[i].Initialize();

                            setLayer(squashSlicedPool[i].transform.root.gameObject, 0);

                            break;
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Releases a veggie back into the pool in order to reset itself.
        /// </summary>
        /// <param name="type">Type of veggie to release.</param>
        /// <param name="pos">Position in pool the veggie is.</param>
        public static void ReleaseVeggie(VeggieType type, int pos)
        {
            // pos must be a slot obtained from SpawnVeggie, in the range 0 to 39; -1 or any other
            // out-of-range value throws IndexOutOfRangeException. Releasing a slot that is already
            // free just repeats the parking steps. A type with no case does nothing.
            switch (type)
            {
                case VeggieType.broccoli:
                    // Removal from the player's DashVeggies happens first, while the object is
                    // still flagged as in play. The remaining steps undo SpawnVeggie: collision
                    // goes off, the object returns to (50, 0, 0), the slot is freed and the
                    // hierarchy goes back to the cull layer. matchMapPos is left unchanged.
                    if (Constants.Player.DashVeggies.Contains(broccoliPool[pos]))
                        Constants.Player.RemoveVeggie(pos, VeggieType.broccoli);

                    broccoliPool[pos].CollisionChild.active = false;
                    broccoliPool[pos].transform.position = Vector3.right * 50f;
                    // Clearing the flag here makes the slot eligible for SpawnVeggie's next scan.
                    // It also stops CustomUpdate from calling the object from this point on.
                    broccoliActiveArray[pos] = false;
                    setLayer(broccoliPool[pos].transform.root.gameObject, Constants.CullLayer);
                    break;

                // Cabbage and every later case repeat the broccoli steps against their own pool
                // and flag array.
                case VeggieType.cabbage:
                    if (Constants.Player.DashVeggies.Contains(cabbagePool[pos]))
                        Constants.Player.RemoveVeggie(pos, VeggieType.cabbage);

                    cabbagePool[pos].CollisionChild.active = false;
                    cabbagePool[pos].transform.position = Vector3.right * 50f;
                    cabbageActiveArray[pos] = false;
                    setLayer(cabbagePool[pos].transform.root.gameObject, Constants.CullLayer);
                    break;

                case VeggieType.carrot:
                    if (Constants.Player.DashVeggies.Contains(carrotPool[pos]))
                        Constants.Player.RemoveVeggie(pos, VeggieType.carrot);

                    carrotPool[pos].CollisionChild.active = false;
                    carrotPool[pos].transform.position = Vector3.right * 50f;
                    carrotActiveArray[pos] = false;
                    setLayer(carrotPool[pos].transform.root.gameObject, Constants.CullLayer);
                    break;

                case VeggieType.corn:
                    if (Constants.Player.DashVeggies.Contains(cornPool[pos]))
                        Constants.Player.RemoveVeggie(pos, VeggieType.corn);

                    cornPool[pos].CollisionChild.active = false;
                    cornPool[pos].transform.position = Vector3.right * 50f;
                    cornActiveArray[pos] = false;
                    setLayer(cornPool[pos].transform.root.gameObject, Constants.CullLayer);
                    break;

                case VeggieType.eggplant:
                    if (Constants.Player.DashVeggies.Contains(eggplantPool[pos]))
                        Constants.Player.RemoveVeggie(pos, VeggieType.eggplant);

                    eggplantPool[pos].CollisionChild.active = false;
                    eggplantPool[pos].transform.position = Vector3.right * 50f;
                    eggplantActiveArray[pos] = false;
                    setLayer(eggplantPool[pos].transform.root.gameObject, Constants.CullLayer);
                    break;

                case VeggieType.onion:
                    if (Constants.Player.DashVeggies.Contains(onionPool[pos]))
                        Constants.Player.RemoveVeggie(pos, VeggieType.onion);

                    onionPool[pos].CollisionChild.active = false;
                    onionPool[pos].transform.position = Vector3.right * 50f;
                    onionActiveArray[pos] = false;
                    setLayer(onionPool[pos].transform.root.gameObject, Constants.CullLayer);
                    break;

                case VeggieType.peapod:
                    if (Constants.Player.DashVeggies.Contains(peapodPool[pos]))
                        Constants.Player.RemoveVeggie(pos, VeggieType.peapod);

                    peapodPool[pos].CollisionChild.active = false;
                    peapodPool[pos].transform.position = Vector3.right * 50f;
                    peapodActiveArray[pos] = false;
                    setLayer(peapodPool[pos].transform.root.gameObject, Constants.CullLayer);
                    break;

                case VeggieType.pepper:
                    if (Constants.Player.DashVeggies.Contains(pepperPool[pos]))
                        Constants.Player.RemoveVeggie(pos, VeggieType.pepper);

                    pepperPool[pos].CollisionChild.active = false;
                    pepperPool[pos].transform.position = Vector3.right * 50f;
                    pepperActiveArray[pos] = false;
                    setLayer(pepperPool[pos].transform.root.gameObject, Constants.CullLayer);
                    break;

                case VeggieType.potato:
                    if (Constants.Player.DashVeggies.Contains(potatoPool[pos]))
                        Constants.Player.RemoveVeggie(pos, VeggieType.potato);

                    potatoPool[pos].CollisionChild.active = false;
                    potatoPool[pos].transform.position = Vector3.right * 50f;
                    potatoActiveArray[pos] = false;
                    setLayer(potatoPool[pos].transform.root.gameObject, Constants.CullLayer);
                    break;

                case VeggieType.squash:
                    if (Constants.Player.DashVeggies.Contains(squashPool[pos]))
                        Constants.Player.RemoveVeggie(pos, VeggieType.squash);

                    squashPool[pos].CollisionChild.active = false;
                    squashPool[pos].transform.position = Vector3.right * 50f;
                    squashActiveArray[pos] = false;
                    setLayer(squashPool[pos].transform.root.gameObject, Constants.CullLayer);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Releases a sliced veggie back into the pool in order to reset it.
        /// </summary>
        /// <param name="type">Type of veggie piece to release.</param>
        /// <param name="pos">Position in pool of veggie piece.</param>
        public static void ReleaseSlicedVeggie(VeggieType type, int pos)
        {
            // Only position, flag and layer are reset. The piece's internal state waits for its
            // Initialize call in the next SpawnSlicedVeggie, and the "Squash" child hidden at
            // startup is not touched. Index rules match ReleaseVeggie: pos must be in the range 0
            // to 39.
            switch (type)
            {
                case VeggieType.broccoli:
                    // The piece returns to the same parking spot and cull layer that Initialize
                    // gave it. Freeing the flag in between also drops it from CustomUpdate.
                    broccoliSlicedPool[pos].transform.position = Vector3.right * 50f;
                    broccoliSlicedActiveArray[pos] = false;
                    setLayer(broccoliSlicedPool[pos].transform.root.gameObject, Constants.CullLayer);

                    break;

                // Cabbage and every later case repeat the broccoli steps against their own sliced
                // pool and flag array.
                case VeggieType.cabbage:
                    cabbageSlicedPool[pos].transform.position = Vector3.right * 50f;
                    cabbageSlicedActiveArray[pos] = false;
                    setLayer(cabbageSlicedPool[pos].transform.root.gameObject, Constants.CullLayer);

                    break;

                case VeggieType.carrot:
                    carrotSlicedPool[pos].transform.position = Vector3.right * 50f;
                    carrotSlicedActiveArray[pos] = false;
                    setLayer(carrotSlicedPool[pos].transform.root.gameObject, Constants.CullLayer);

                    break;

                case VeggieType.corn:
                    cornSlicedPool[pos].transform.position = Vector3.right * 50f;
                    cornSlicedActiveArray[pos] = false;
                    setLayer(cornSlicedPool[pos].transform.root.gameObject, Constants.CullLayer);

                    break;

                case VeggieType.eggplant:
                    eggplantSlicedPool[pos].transform.position = Vector3.right * 50f;
                    eggplantSlicedActiveArray[pos] = false;
                    setLayer(eggplantSlicedPool[pos].transform.root.gameObject, Constants.CullLayer);

                    break;

                case VeggieType.onion:
                    onionSlicedPool[pos].transform.position = Vector3.right * 50f;
                    onionSlicedActiveArray[pos] = false;
                    setLayer(onionSlicedPool[pos].transform.root.gameObject, Constants.CullLayer);

                    break;

                case VeggieType.peapod:
                    peapodSlicedPool[pos].transform.position = Vector3.right * 50f;
                    peapodSlicedActiveArray[pos] = false;
                    setLayer(peapodSlicedPool[pos].transform.root.gameObject, Constants.CullLayer);

                    break;

                case VeggieType.pepper:
                    pepperSlicedPool[pos].transform.position = Vector3.right * 50f;
                    pepperSlicedActiveArray[pos] = false;
                    setLayer(pepperSlicedPool[pos].transform.root.gameObject, Constants.CullLayer);

                    break;

                case VeggieType.potato:
                    potatoSlicedPool[pos].transform.position = Vector3.right * 50f;
                    potatoSlicedActiveArray[pos] = false;
                    setLayer(potatoSlicedPool[pos].transform.root.gameObject, Constants.CullLayer);

                    break;

                case VeggieType.squash:
                    squashSlicedPool[pos].transform.position = Vector3.right * 50f;
                    squashSlicedActiveArray[pos] = false;
                    setLayer(squashSlicedPool[pos].transform.root.gameObject, Constants.CullLayer);

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Is this veggie currently active in the world?
        /// </summary>
        /// <param name="type">Type of veggie to check.</param>
        /// <param name="ArrayPos">Position in pool of veggie to check.</param>
        /// <returns>Is active or not.</returns>
        public static bool IsActive(VeggieType type, int ArrayPos)
        {
            // Only the whole-veggie flags are read; nothing here reports on sliced pieces. A type
            // with no case returns false, but an index outside 0 to 39 throws instead of returning
            // false.
            bool active = false;

            switch (type)
            {
                case VeggieType.broccoli:
                    // The flag reflects the slot, not a particular spawn. After a release and a
                    // respawn into the same index, this reports true again.
                    active = broccoliActiveArray[ArrayPos];

                    break;

                case VeggieType.cabbage:
                    active = cabbageActiveArray[ArrayPos];

                    break;

                case VeggieType.carrot:
                    active = carrotActiveArray[ArrayPos];

                    break;

                case VeggieType.corn:
                    active = cornActiveArray[ArrayPos];

                    break;

                case VeggieType.eggplant:
                    active = eggplantActiveArray[ArrayPos];

                    break;

                case VeggieType.onion:
                    active = onionActiveArray[ArrayPos];

                    break;

                case VeggieType.peapod:
                    active = peapodActiveArray[ArrayPos];

                    break;

                case VeggieType.pepper:
                    active = pepperActiveArray[ArrayPos];

                    break;

                case VeggieType.potato:
                    active = potatoActiveArray[ArrayPos];

                    break;

                case VeggieType.squash:
                    active = squashActiveArray[ArrayPos];

                    break;

                default:
                    break;
            }

            return active;
        }

        /// <summary>
        /// Update all active and alive veggies stored in pools.
        /// </summary>
        public static void CustomUpdate()
        {
            // Runs in slot order: for each index i, the ten whole kinds update first, then the ten
            // sliced kinds, before moving to i + 1. Each flag is read right before its object's
            // call. So an object released by an earlier call in the same pass is skipped, while
            // one claimed in a slot the loop has not yet reached is updated in this same pass.
            for (int i = 0; i < maxVeggiesAtOnce; i ++)
            {
                if (broccoliActiveArray[i]) broccoliPool[i].CustomUpdate();

                if (cabbageActiveArray[i]) cabbagePool[i].CustomUpdate();

                if (carrotActiveArray[i]) carrotPool[i].CustomUpdate();

                if (cornActiveArray[i]) cornPool[i].CustomUpdate();

                if (eggplantActiveArray[i]) eggplantPool[i].CustomUpdate();

                if (onionActiveArray[i]) onionPool[i].CustomUpdate();

                if (peapodActiveArray[i]) peapodPool[i].CustomUpdate();

                if (pepperActiveArray[i]) pepperPool[i].CustomUpdate();

                if (potatoActiveArray[i]) potatoPool[i].CustomUpdate();

                if (squashActiveArray[i]) squashPool[i].CustomUpdate();

                // Sliced pieces are updated here only while their flag is set. Once
                // ReleaseSlicedVeggie clears it, a parked piece gets no further updates.
                if (broccoliSlicedActiveArray[i]) broccoliSlicedPool[i].CustomUpdate();

                if (cabbageSlicedActiveArray[i]) cabbageSlicedPool[i].CustomUpdate();

                if (carrotSlicedActiveArray[i]) carrotSlicedPool[i].CustomUpdate();

                if (cornSlicedActiveArray[i]) cornSlicedPool[i].CustomUpdate();

                if (eggplantSlicedActiveArray[i]) eggplantSlicedPool[i].CustomUpdate();

                if (onionSlicedActiveArray[i]) onionSlicedPool[i].CustomUpdate();

                if (peapodSlicedActiveArray[i]) peapodSlicedPool[i].CustomUpdate();

                if (pepperSlicedActiveArray[i]) pepperSlicedPool[i].CustomUpdate();

                if (potatoSlicedActiveArray[i]) potatoSlicedPool[i].CustomUpdate();

                if (squashSlicedActiveArray[i]) squashSlicedPool[i].CustomUpdate();
            }
        }

        /// <summary>
        /// Returns the in-play whole veggies, never sliced pieces, whose y position is at least
        /// heightMin and below heightMax. The band is half-open, so a veggie exactly at heightMax
        /// is left out.
        /// </summary>
        public static Veggie[] GetActiveVeggies(float heightMin, float heightMax)
        {
            int addPos = 0;
            // A scratch buffer sized for the worst case of ten whole pools with 40 slots each.
            // Both it and the result array are allocated fresh on every call.
            Veggie[] tempVeggies = new Veggie[400];

            for (int i = 0; i < maxVeggiesAtOnce; i ++)
            {
                // Worked example: broccoli in slot 0 at y = 1.0, carrot in slot 0 at y = 3.0 and
                // cabbage in slot 2 at y = 1.5, with the band [1, 2). Broccoli passes because 1.0
                // >= 1, carrot fails because 3.0 is not below 2, and cabbage passes. The result is
                // [broccoli 0, cabbage 2], ordered by slot first and kind second.
                if (broccoliActiveArray[i] && broccoliPool[i].transform.position.y >= heightMin &&
                    broccoliPool[i].transform.position.y < heightMax)
                {
                    tempVeggies[addPos] = broccoliPool[i];
                    // addPos is both the next write index and the running count. It is at most
                    // 400, since each of the ten kinds can add at most once per slot.
                    addPos ++;
                }

                if (cabbageActiveArray[i] && cabbagePool[i].transform.position.y >= heightMin &&
                    cabbagePool[i].transform.position.y < heightMax)
                {
                    tempVeggies[addPos] = cabbagePool[i];
                    addPos ++;
                }

                if (carrotActiveArray[i] && carrotPool[i].transform.position.y >= heightMin &&
                    carrotPool[i].transform.position.y < heightMax)
                {
                    tempVeggies[addPos] = carrotPool[i];
                    addPos ++;
                }

                if (cornActiveArray[i] && cornPool[i].transform.position.y >= heightMin &&
                    cornPool[i].transform.position.y < heightMax)
                {
                    tempVeggies[addPos] = cornPool[i];
                    addPos ++;
                }

                if (eggplantActiveArray[i] && eggplantPool[i].transform.position.y >= heightMin &&
                    eggplantPool[i].transform.position.y < heightMax)
                {
                    tempVeggies[addPos] = eggplantPool[i];
                    addPos ++;
                }

                if (onionActiveArray[i] && onionPool[i].transform.position.y >= heightMin &&
                    onionPool[i].transform.position.y < heightMax)
                {
                    tempVeggies[addPos] = onionPool[i];
                    addPos ++;
                }

                if (peapodActiveArray[i] && peapodPool[i].transform.position.y >= heightMin &&
                    peapodPool[i].transform.position.y < heightMax)
                {
                    tempVeggies[addPos] = peapodPool[i];
                    addPos ++;
                }

                if (pepperActiveArray[i] && pepperPool[i].transform.position.y >= heightMin &&
                    pepperPool[i].transform.position.y < heightMax)
                {
                    tempVeggies[addPos] = pepperPool[i];
                    addPos ++;
                }

                if (potatoActiveArray[i] && potatoPool[i].transform.position.y >= heightMin &&
                    potatoPool[i].transform.position.y < heightMax)
                {
                    tempVeggies[addPos] = potatoPool[i];
                    addPos ++;
                }

                if (squashActiveArray[i] && squashPool[i].transform.position.y >= heightMin &&
                    squashPool[i].transform.position.y < heightMax)
                {
                    tempVeggies[addPos] = squashPool[i];
                    addPos ++;
                }
            }

            // Copies the filled prefix into an array of exactly addPos entries. When nothing
            // matches, including any call with heightMin >= heightMax, the result is an empty
            // array rather than null.
            Veggie[] finalVeggies = new Veggie[addPos];
            for (int i = 0; i < addPos; i ++)
            {
                finalVeggies[i] = tempVeggies[i];
            }

            return finalVeggies;
        }

        /// <summary>
        /// Returns the pooled object in the slot whether or not it is in play, so callers that need
        /// a live veggie must check IsActive first. A type with no case gives null, and an index
        /// outside 0 to 39 throws.
        /// </summary>
        public static Veggie GetVeggie(VeggieType type, int ArrayPos)
        {
            switch (type)
            {
                case VeggieType.broccoli:
                    return broccoliPool[ArrayPos];

                case VeggieType.cabbage:
                    return cabbagePool[ArrayPos];

                case VeggieType.carrot:
                    return carrotPool[ArrayPos];

                case VeggieType.corn:
                    return cornPool[ArrayPos];

                case VeggieType.eggplant:
                    return eggplantPool[ArrayPos];

                case VeggieType.onion:
                    return onionPool[ArrayPos];

                case VeggieType.peapod:
                    return peapodPool[ArrayPos];

                case VeggieType.pepper:
                    return pepperPool[ArrayPos];

                case VeggieType.potato:
                    return potatoPool[ArrayPos];

                case VeggieType.squash:
                    return squashPool[ArrayPos];

                default:
                    // Reached for any VeggieType value without a pool, the same values for which
                    // IsActive returns false and SpawnVeggie returns -1.
                    return null;
            }
        }

        /// <summary>
        /// Quickly sets all an object's children to a certain layer.
        /// </summary>
        /// <param name="go">Change all objects in hierarchy.</param>
        /// <param name="layer">Layer to change to.</param>
        private static void setLayer(GameObject go, int layer)
        {
            // Depth-first recursion that sets the layer on the object and then on every
            // descendant, not only direct children. Callers pass transform.root.gameObject, so the
            // whole hierarchy the pooled object belongs to changes layer. The recursion depth
            // equals the depth of that hierarchy.
            go.layer = layer;
            for (int i = 0; i < go.transform.childCount; i ++)
            {
                setLayer(go.transform.GetChild(i).gameObject, layer);
            }
        }
    }
}
