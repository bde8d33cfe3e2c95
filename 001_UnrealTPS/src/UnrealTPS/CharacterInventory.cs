/*
 * Manages a character's carried weapons in two linked structures: inventory groups whose
 * compartments pair a key with a weapon slot, and weapon models that are children of weaponParent
 * tagged "Weapon" and matched by their WeaponIdentifier id. AddWeapon and DropWeapon rewrite
 * compartments, and when a weapon leaves the inventory they start OnElementDrop. Switching weapons
 * runs as the OnSelectWeapon coroutine, which lowers hand IK weight, waits putAwayTime, shows the
 * new model through ActivateWeapon, waits pullOutTime, then raises the IK weight again. The
 * weaponState and inverseKinematics fields are shared by these coroutines, and inverseKinematics
 * comes from a TPCharacter on the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnrealTPS
{
    public class CharacterInventory : MonoBehaviour, IInventory
    {
        /// <summary>
        /// Set by ActivateWeapon to the WeaponIK of the model it shows; DeactivateWeapon and
        /// DeactivateAllWeapons set it back to null.
        /// </summary>
        public WeaponIK ArmaSelecionadaIK;

        /// <summary>
        /// Each group is matched to a Weapon when the group's name equals weapon.Group.
        /// Compartments are replaced with new WeaponCompartment instances that copy the old key, so
        /// a slot's key survives every add or drop.
        /// </summary>
        [SerializeField]
        private List<InventoryGroup> inventoryGroups = new List<InventoryGroup>();

        [SerializeField]
        public Transform weaponParent;

        [SerializeField]
        private float pullOutTime = 1.5f;

        [SerializeField]
        private float putAwayTime = 2f;

        /// <summary>
        /// Values assigned here: 2 at the start of a selection, -1 while a weapon is being hidden,
        /// and 0 once it is hidden.
        /// </summary>
        private int weaponState;

        private InverseKinematics inverseKinematics;

        /// <summary>
        /// True from the first line of OnSelectWeapon until its last line.
        /// </summary>
        private bool isSelecting;

        /// <summary>
        /// Reload system of the model that ActivateWeapon last showed; DeactivateAllWeapons clears
        /// it.
        /// </summary>
        public WeaponReloadSystem WeaponReloadSystemActivo;

        /// <summary>
        /// Gates OnElementDrop: when false, that coroutine only waits one frame and nothing is
        /// hidden or spawned.
        /// </summary>
        private bool DropElementos ;

        /// <summary>
        /// All lookups walk the children of weaponParent, so a replacement set here changes which
        /// models every other method sees.
        /// </summary>
        public void Init(Transform weaponParent)
        {
            this.weaponParent = weaponParent;
        }

        void Start()
        {
            // Needs a TPCharacter component on the same GameObject; OnSelectWeapon repeats this
            // lookup if it runs before Start.
            inverseKinematics = GetComponent<TPCharacter>().GetInverseKinematics();
        }

        /// <summary>
        /// Sets BulletCount to 1000 on every tagged child, active or hidden; each such child is
        /// expected to carry a WeaponReloadSystem.
        /// </summary>
        internal void ResetBullets()
        {
            for (int i = 0; i < weaponParent.childCount; i++)
            {
                if (weaponParent.GetChild(i).CompareTag("Weapon"))
                {
                    weaponParent.GetChild(i).GetComponent<WeaponReloadSystem>().BulletCount = 1000;
                }
            }
        }


        /// <summary>
        /// The first empty compartment in the weapon's group takes it. If the group is full and no
        /// weapon is active, nothing is added. If the active weapon is in the same group, its
        /// compartment is reused and the active weapon is dropped. Otherwise the group's last
        /// compartment is overwritten and its former weapon is dropped. Example: a group with two
        /// full slots while a weapon from another group is active sends the new weapon to index 1.
        /// </summary>
        public void AddWeapon(Weapon weapon)
        {
            for (int e = 0; e < inventoryGroups.Count; ++e)
            {
                if (inventoryGroups[e].name == weapon.Group)
                {
                    for (int w = 0; w < inventoryGroups[e].weaponCompartment.Count; ++w)
                    {
                        if (inventoryGroups[e].weaponCompartment[w].weapon == null)
                        {
                            WeaponCompartment temp = new WeaponCompartment { weapon = weapon, key = inventoryGroups[e].weaponCompartment[w].key };
                            inventoryGroups[e].weaponCompartment[w] = temp;
                            return;
                        }
                    }

                    // A full group with no active model leaves the new weapon out of the
                    // inventory.
                    if (GetActiveWeapon() == null) return;

                    string currentWeaponGroup = GetActiveWeapon().GetComponent<WeaponIdentifier>().Weapon.Group;

                    if (weapon.Group == currentWeaponGroup)
                    {
                        for (int r = 0; r < inventoryGroups[e].weaponCompartment.Count; ++r)
                        {
                            // Compares Weapon references, so only the exact Weapon object held by
                            // the active model matches. If no compartment matches, nothing
                            // changes.
                            if (inventoryGroups[e].weaponCompartment[r].weapon == GetActiveWeapon().GetComponent<WeaponIdentifier>().Weapon)
                            {
                                WeaponCompartment temp = new WeaponCompartment { weapon = weapon, key = inventoryGroups[e].weaponCompartment[r].key };
                                inventoryGroups[e].weaponCompartment[r] = temp;
                                StartCoroutine(OnElementDrop(GetActiveWeapon().GetComponent<WeaponIdentifier>().Weapon));
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Read before the overwrite so that the displaced weapon can still be
                        // passed to the drop coroutine.
                        Weapon replaced = inventoryGroups[e].weaponCompartment[inventoryGroups[e].weaponCompartment.Count - 1].weapon;
                        WeaponCompartment temp = new WeaponCompartment { weapon = weapon, key = inventoryGroups[e].weaponCompartment[inventoryGroups[e].weaponCompartment.Count - 1].key };
                        inventoryGroups[e].weaponCompartment[inventoryGroups[e].weaponCompartment.Count - 1] = temp;
                        StartCoroutine(OnElementDrop(replaced));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the compartment holding this exact Weapon reference, empties it but keeps its key,
        /// and starts the drop. A weapon that is not found is ignored.
        /// </summary>
        public void DropWeapon(Weapon weapon)
        {
            for (int e = 0; e < inventoryGroups.Count; ++e)
            {
                if (inventoryGroups[e].name == weapon.Group)

                {
                    for (int r = 0; r < inventoryGroups[e].weaponCompartment.Count; ++r)
                    {
                        if (inventoryGroups[e].weaponCompartment[r].weapon == weapon)
                        {

                            WeaponCompartment temp = new WeaponCompartment { weapon = null, key = inventoryGroups[e].weaponCompartment[r].key };
                            inventoryGroups[e].weaponCompartment[r] = temp;
                            StartCoroutine(OnElementDrop(weapon));
                            return;
                        }
                    }
                }
            }
        }

        public int WeaponState
        {
            get
            {
                return weaponState;
            }
            set
            {
                weaponState = value;
            }
        }

        public Transform WeaponParent
        {
            get
            {
                return weaponParent;
            }
            set
            {
                weaponParent = value;
            }
        }

        public List<InventoryGroup> InventoryGroups
        {
            get
            {
                return inventoryGroups;
            }

            set
            {
                inventoryGroups = value;
            }
        }

        public float PullOutTime
        {
            get
            {
                return pullOutTime;
            }

            set
            {
                pullOutTime = value;
            }
        }

        public float PutAwayTime
        {
            get
            {
                return putAwayTime;
            }

            set
            {
                putAwayTime = value;
            }
        }

        /// <summary>
        /// Activate weapon using its ID
        /// </summary>
        /// <param name="id">ID of weapon to activate</param>
        public void ActivateWeapon(string id, PlayerControllerThirdPersonPTW PlayerControllerThirdPersonPTW, AvatarBaseController Avatar = null)
        {
            // Every tagged child is shown if its id matches and hidden otherwise, so a selection
            // also hides whatever was shown before. Tagged children without a WeaponIdentifier are
            // hidden.
            for (int e = 0; e < weaponParent.childCount; ++e)
            {
                if (weaponParent.GetChild(e).CompareTag("Weapon"))
                {
                    Transform weaponTransform = weaponParent.GetChild(e);
                    if (weaponTransform.GetComponent<WeaponIdentifier>() != null && weaponTransform.GetComponent<WeaponIdentifier>().Weapon.Id == id)
                    {
                        weaponTransform.gameObject.SetActive(true);
                        ArmaSelecionadaIK = weaponTransform.GetComponent<WeaponIK>();
                        WeaponAttackSystem ArmaSelecionada = weaponTransform.gameObject.GetComponent<WeaponAttackSystem>();
                        if (PlayerControllerThirdPersonPTW != null)
                        {
                            PlayerControllerThirdPersonPTW.ArmaSeleccionada = ArmaSelecionada;
                            // The controller's numeric weaponID is parsed from the string id with
                            // StringExtensions.ToINT.
                            PlayerControllerThirdPersonPTW.ArmaSeleccionada.weaponID = StringExtensions.ToINT(id);
                        }

                        if (Avatar != null)
                        {
                            Avatar.ArmaSeleccionada = ArmaSelecionada;
                        }

                        WeaponReloadSystemActivo = weaponTransform.GetComponent<WeaponReloadSystem>();
                    }
                    else
                    {
                        weaponTransform.gameObject.SetActive(false);
                    }
                }

            }
        }

        /// <summary>
        /// Deactivate weapon using its ID
        /// </summary>
        public void DeactivateWeapon(string id)
        {
            // Every tagged child is expected to have a WeaponIdentifier here. This method does not
            // clear WeaponReloadSystemActivo.
            for (int e = 0; e < weaponParent.childCount; ++e)
            {
                if (weaponParent.GetChild(e).CompareTag("Weapon"))
                {
                    Transform weaponTransform = weaponParent.GetChild(e);
                    if (weaponTransform.GetComponent<WeaponIdentifier>().Weapon.Id == id)
                    {
                        weaponTransform.gameObject.SetActive(false);
                        ArmaSelecionadaIK = null;
                    }
                }

            }
        }

        /// <summary>
        /// Hides all tagged models, clears the active references and turns off the motor's weapon
        /// flag. Avatar must not be null.
        /// </summary>
        public void DeactivateAllWeapons(AvatarBaseController Avatar)
        {
            for (int e = 0; e < weaponParent.childCount; ++e)
            {
                if (weaponParent.GetChild(e).CompareTag("Weapon"))
                {

                    weaponParent.GetChild(e).gameObject.SetActive(false);
                }
            }
            WeaponReloadSystemActivo = null;
            ArmaSelecionadaIK = null;
            Avatar.TPCMotor.isWeapon = false;
        }

       public void DeactivateActiveWeapon()
        {
            // Returns at once; the hiding happens over later frames in the coroutine.
            StartCoroutine(DeactivateActiveWeaponHandler());
        }

        public void SelectWeapon(Weapon weapon, PlayerControllerThirdPersonPTW PlayerControllerThirdPersonPTW, AvatarBaseController Avatar)
        {
            StartCoroutine(OnSelectWeapon(PlayerControllerThirdPersonPTW, weapon,Avatar));
        }

        /// <summary>
        /// Returns the first tagged child with a matching id, or null.
        /// </summary>
        public Transform GetWeapon(string id)
        {
            for (int e = 0; e < weaponParent.childCount; ++e)
            {
                if (weaponParent.GetChild(e).CompareTag("Weapon"))
                {
                    Transform weaponTransform = weaponParent.GetChild(e);
                    if (weaponTransform.GetComponent<WeaponIdentifier>().Weapon.Id == id)
                    {
                        return weaponTransform;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Indexes all children, tagged or not; any index at or above childCount gives null.
        /// </summary>
        public Transform GetWeapon(int index)
        {
            if (weaponParent.transform.childCount <= index)
            {
                return null;
            }
            return weaponParent.transform.GetChild(index);
        }

        /// <summary>
        /// Returns the first tagged child that is active itself, or null; AddWeapon uses this to
        /// decide what to displace.
        /// </summary>
        public Transform GetActiveWeapon()
        {
            for (int e = 0; e < weaponParent.childCount; ++e)
            {
                if (weaponParent.GetChild(e).CompareTag("Weapon") && weaponParent.GetChild(e).gameObject.activeSelf)
                {
                    return weaponParent.GetChild(e);
                }
            }

            return null;
        }

        /// <summary>
        /// Lowers hand weight to 0 over the second argument, waits 0.1 s, then waits putAwayTime.
        /// It then hides the model and spawns weapon.Drop in front of weaponParent, pushing it
        /// forward with an impulse of 0.5 if it has a Rigidbody.
        /// </summary>
        public IEnumerator OnElementDrop(Weapon weapon)
        {
            // HIDE WEAPON
            if (DropElementos)
            {
                weaponState = -1;

                StartCoroutine(inverseKinematics.SetHandWeight(0, 1));
                yield return new WaitForSeconds(0.1f);
                weaponState = 0;
                yield return new WaitForSeconds(putAwayTime);

                GetWeapon(weapon.Id).gameObject.SetActive(false);

                // One unit along weaponParent's forward axis: a parent at (0,1,0) facing +z gives
                // (0,1,1).
                Vector3 dropPosition = weaponParent.position + (weaponParent.forward * 1);

                GameObject objInst = Instantiate(weapon.Drop, dropPosition, Quaternion.identity);
                if (objInst.GetComponent<Rigidbody>())
                {
                    objInst.GetComponent<Rigidbody>().AddForce(weaponParent.forward * 0.5f, ForceMode.Impulse);
                }
            }
            else
            {
                yield return null;
            }
        }

        /// <summary>
        /// A null weapon hides everything through DeactivateAllWeapons instead of showing a model.
        /// Avatar is dereferenced in both branches.
        /// </summary>
        public IEnumerator OnSelectWeapon(PlayerControllerThirdPersonPTW PlayerControllerThirdPersonPTW, Weapon weapon = null,AvatarBaseController Avatar = null)
        {

            isSelecting = true;
            weaponState = 2;
            //HIDE WEAPON
            if (inverseKinematics == null)
            {
                inverseKinematics = this.GetComponent<TPCharacter>().GetInverseKinematics();
            }
            // Without hand IK both waits are skipped, so the old model is put away in the same
            // frame.
            if (inverseKinematics.handIKActive)
            {
                StartCoroutine(inverseKinematics.SetHandWeight(0, 1));
                yield return new WaitForSeconds(0.1f);
                weaponState = 0;
                yield return new WaitForSeconds(putAwayTime);
            }
            else
            {
                weaponState = 0;
            }
            // SHOW WEAPON
            if (weapon != null)
            {
                ActivateWeapon(weapon.Id, PlayerControllerThirdPersonPTW, Avatar);
                if (inverseKinematics.handIKActive)
                {
                    // The IK weight returns to 1 only after pullOutTime, once the new model is
                    // already visible.
                    yield return new WaitForSeconds(pullOutTime);
                    StartCoroutine(inverseKinematics.SetHandWeight(1, 1));
                }
                Avatar.TPCMotor.isWeapon = true;

            }
            else
            {
                DeactivateAllWeapons(Avatar);
            }

            isSelecting = false;
        }


        /// <summary>
        /// Waits pullOutTime, not putAwayTime, before hiding every active tagged child, then sets
        /// weaponState to 0.
        /// </summary>
        public IEnumerator DeactivateActiveWeaponHandler()
        {
            weaponState = -1;
            if (inverseKinematics.handIKActive)
            {
                StartCoroutine(inverseKinematics.SetHandWeight(0, 1));
                yield return new WaitForSeconds(pullOutTime);
            }
            for (int e = 0; e < weaponParent.childCount; ++e)
            {
                if (weaponParent.GetChild(e).CompareTag("Weapon") && weaponParent.GetChild(e).gameObject.activeSelf)
                {
                    weaponParent.GetChild(e).gameObject.SetActive(false);
                }

            }
            weaponState = 0;
        }


        public List<InventoryGroup> GetGroups()
        {
            // Returns the same list object as InventoryGroups, so changes to it change the
            // inventory.
            return inventoryGroups;
        }

        public void ActivateWeapon(string id)
        {
            // With no controller or avatar, only model visibility, ArmaSelecionadaIK and
            // WeaponReloadSystemActivo are updated.
            ActivateWeapon(id, null);
        }
    }
}
