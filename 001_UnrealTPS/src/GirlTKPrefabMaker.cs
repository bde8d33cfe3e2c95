/*
 * Dresses a character model that is built from many child meshes, in the editor as well as at
 * runtime, by keeping one hair or hat, one chest, one legs and one feet part active and by
 * swapping the materials on their renderers. Getready must run first: it binds the part arrays to
 * fixed child positions, then either randomizes a default model or reads the current choices back
 * from what is active. The step and color methods change the hair, chest, legs and feet indices
 * and the material index fields, and they keep these in step with the active state of the
 * children. ChangeMaterials pushes one material list onto every bound part. CreateCopy and FIX
 * then build a copy that keeps only the visible parts.
 */
using UnityEngine;
[ExecuteInEditMode]
public class GirlTKPrefabMaker : MonoBehaviour {
    /// <summary>
    /// Switched by Menu; Start clears it.
    /// </summary>
    public bool allOptions;
    /// <summary>
    /// Index into GOhair: 0 to 5 are hair styles and 6 and 7 are hats, as the hat and hair stepping
    /// methods use it.
    /// </summary>
    public int hair;
    public int chest;
    public int legs;
    public int feet;
    public bool glassesactive;
    public bool legsactive;
    /// <summary>
    /// Backing field for hatactive; several methods write it directly so that the setter's toggle
    /// does not run.
    /// </summary>
    private bool _hatactive;

    public GameObject GOhead, GOheadsimple;
    public GameObject[] GOfeet;
    public GameObject[] GOhair;
    public GameObject[] GOchest;
    public GameObject[] GOlegs;
    public GameObject GOglasses;

    /// <summary>
    /// Current position in each material list. Some are shared: MAThair_Index serves all six hair
    /// lists, MATFeet_Index serves all three feet lists, MatHat_Index serves both hat lists, and
    /// MATJacket_Index goes with MATShirt.
    /// </summary>
    public int MATSkins_Index, MAThair_Index, MATGlasses_Index, MATDress_Index, MATTshirt_Index, MATEyes_Index, MATJacket_Index, MATSweater_Index, MATLegs_Index, MATFeet_Index, MatHat_Index, MATBowtie_Index, MATTie_Index, MATteeth_Index;
    public Object[] MATSkins, MATHairA, MATHairB, MATHairC, MATHairD, MATHairE, MATHairF, MATEyes, MATGlasses, MATTshirt, MATShirt, MATSweater, MATDress, MATLegs, MATFeetA, MATFeetB, MATFeetC, MATHatA, MATHatB, MATTeeth;
    /// <summary>
    /// Skin material taken from the head by ResetSkin and copied onto body parts; null until a
    /// match is found.
    /// </summary>
    Material headskin;

    public bool hatactive
    {
        get { return _hatactive; }
        // Assigning a value that differs from the current one calls HatOn, which toggles the hat
        // and picks hair 6 or hair 0; an equal value does nothing.
        set
		{
			if (_hatactive != value)
				HatOn();
		}
    }

    void Start() {
        allOptions = false;
    }

    public void Getready() {

        // Parts are bound by child position: head at 2, simple head at 3, hats at 0 and 1, hair at
        // 11 to 16, chest at 8, 9 and 23 to 28, legs at 17 to 22, feet at 5 to 7 and 10.
        // Reordering the hierarchy breaks every index below.
        GOhead = transform.GetChild(2).gameObject;
        GOheadsimple = transform.GetChild(3).gameObject;
        GOheadsimple.SetActive(false);
        GOfeet = new GameObject[4];
        GOhair = new GameObject[8];
        GOchest = new GameObject[8];
        GOlegs = new GameObject[6];
        for (int i = 0; i < 2; ++i) {
            GOhair[i + 6] = transform.GetChild(i).gameObject;
        }

        for (int i = 0; i < 6; ++i) {
            GOhair[i] = transform.GetChild(i + 11).gameObject;
        }

        for (int i = 0; i < 2; ++i) {
            GOchest[i] = transform.GetChild(i + 8).gameObject;
        }

        for (int i = 0; i < 6; ++i) {
            GOchest[i + 2] = transform.GetChild(i + 23).gameObject;
        }

        for (int i = 0; i < 6; ++i) {
            GOlegs[i] = transform.GetChild(i + 17).gameObject;
        }

        for (int i = 0; i < 3; ++i) {
            GOfeet[i] = transform.GetChild(i + 5).gameObject;
        }
        GOfeet[3] = transform.GetChild(10).gameObject;
        GOglasses = this.transform.Find("ROOT/TK/TK Pelvis/TK Spine/TK Spine1/TK Spine2/TK Neck/TK Head/Glasses").gameObject;

        // Having feet 0, 1 and 2 all active counts as the untouched default model.
        if (GOfeet[0].activeSelf && GOfeet[1].activeSelf && GOfeet[2].activeSelf) //Default model, randomize and reset skin
        {
            ResetSkin();
            Randomize();
        }
        else //Keep custom model and update indeces
        {
            // When more than one hair child is active, the last active one wins.
            for (int i = 0; i < GOhair.Length; ++i) {
                if (GOhair[i].activeSelf) {
                    hair = i;
                }
            }
            // Searches upward from the current value, so it expects an active chest at or after
            // it; with none active the index leaves the array.
            while (!GOchest[chest].activeSelf) {
                chest++;
            }

            // Chest 0 and 1 hide the legs (see Checklegs), so legs are only read back for the
            // other chests.
            if (chest > 1) {
                while (!GOlegs[legs].activeSelf) {
                    legs++;
                }
            }
            else {
                legs = 0;
            }

            while (!GOfeet[feet].activeSelf) {
                feet++;
            }

            if (hair > 5) {
                _hatactive = true;
            }
        }
    }

    void ResetSkin() {
        // A skin material is one of these prefixes followed by a digit from 1 to 4, for example
        // "TKGirlA0" + "2" gives "TKGirlA02".
        string[] matNames = { "TKGirlA0", "TKGirlB0", "TKGirlC0", "TKBoyA0", "TKBoyB0", "TKBoyC0" };
        Material[] mats;
        int matCount;
        // If the head carries several matching materials, the last one becomes headskin.
        mats = GOhead.GetComponent<Renderer>().sharedMaterials;
        matCount = GOhead.GetComponent<Renderer>().sharedMaterials.Length;
        for (int j = 0; j < matCount; j++) {
            for (int i = 0; i < matNames.Length; i++) {
                for (int k = 1; k < 5; k++) {
                    if (mats[j].name == matNames[i] + k.ToString()) {
                        headskin = mats[j];
                    }
                }
            }
        }
        // Each chest, legs and feet slot that holds any skin-named material is replaced with
        // headskin, so the body matches the head; the array is written back after each
        // replacement.
        for (int i = 0; i < GOchest.Length; i++) {
            mats = GOchest[i].GetComponent<Renderer>().sharedMaterials;
            matCount = GOchest[i].GetComponent<Renderer>().sharedMaterials.Length;
            for (int j = 0; j < matCount; j++) {
                for (int k = 0; k < matNames.Length; k++) {
                    for (int l = 1; l < 5; l++) {
                        if (mats[j].name == matNames[k] + l.ToString()) {
                            mats[j] = headskin;
                            GOchest[i].GetComponent<Renderer>().sharedMaterials = mats;
                        }
                    }
                }
            }
        }
        for (int i = 0; i < GOlegs.Length; i++) {
            mats = GOlegs[i].GetComponent<Renderer>().sharedMaterials;
            matCount = GOlegs[i].GetComponent<Renderer>().sharedMaterials.Length;
            for (int j = 0; j < matCount; j++) {
                for (int k = 0; k < matNames.Length; k++) {
                    for (int l = 1; l < 5; l++) {
                        if (mats[j].name == matNames[k] + l.ToString()) {
                            mats[j] = headskin;
                            GOlegs[i].GetComponent<Renderer>().sharedMaterials = mats;
                        }
                    }
                }
            }
        }
        for (int i = 0; i < GOfeet.Length; i++) {
            mats = GOfeet[i].GetComponent<Renderer>().sharedMaterials;
            matCount = GOfeet[i].GetComponent<Renderer>().sharedMaterials.Length;
            for (int j = 0; j < matCount; j++) {
                for (int k = 0; k < matNames.Length; k++) {
                    for (int l = 1; l < 5; l++) {
                        if (mats[j].name == matNames[k] + l.ToString()) {
                            mats[j] = headskin;
                            GOfeet[i].GetComponent<Renderer>().sharedMaterials = mats;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Also hides the glasses but leaves glassesactive unchanged, so UpdateFlags can restore them.
    /// </summary>
    public void Deactivateall() {
        for (int i = 0; i < GOhair.Length; ++i) {
            GOhair[i].SetActive(false);

        }
        for (int i = 0; i < GOchest.Length; ++i) {
            GOchest[i].SetActive(false);
        }

        for (int i = 0; i < GOlegs.Length; ++i) {
            GOlegs[i].SetActive(false);
        }

        for (int i = 0; i < GOfeet.Length; ++i) {
            GOfeet[i].SetActive(false);
        }

        GOglasses.SetActive(false);
    }

    public void Activateall() {
        for (int i = 0; i < GOhair.Length; ++i) {
            GOhair[i].SetActive(true);
        }

        for (int i = 0; i < GOchest.Length; ++i) {
            GOchest[i].SetActive(true);
        }

        for (int i = 0; i < GOlegs.Length; ++i) {
            GOlegs[i].SetActive(true);
        }

        for (int i = 0; i < GOfeet.Length; ++i) {
            GOfeet[i].SetActive(true);
        }

        GOglasses.SetActive(true);
        glassesactive = true;

    }
    /// <summary>
    /// Toggles allOptions; ResetModel calls it at its end.
    /// </summary>
    public void Menu() {
        allOptions = !allOptions;
    }

    public void Glasseson() {
        glassesactive = !glassesactive;
        GOglasses.SetActive(glassesactive);
    }

    /// <summary>
    /// Toggle: with no hat, hair 6 is shown; with a hat, hair 0 is shown. Both paths hide the
    /// current hair first.
    /// </summary>
    public void HatOn() {
        if (!hatactive) {
            GOhair[hair].SetActive(false);
            hair = 6;
            GOhair[hair].SetActive(true);
            _hatactive = true;
        }
        else {
            GOhair[hair].SetActive(false);
            hair = 0;
            GOhair[hair].SetActive(true);
            _hatactive = false;

        }
    }

    /// <summary>
    /// A dress chest (0 or 1) hides the current legs part and clears legsactive; any other chest
    /// shows it.
    /// </summary>
    public void Checklegs() {
        if (chest < 2) {
            legsactive = false;
            GOlegs[legs].SetActive(false);
        }
        else {
            legsactive = true;
            GOlegs[legs].SetActive(true);
        }
    }
    /// <summary>
    /// Cycles the hat slots only: 6, then 7, then back to 6, because any index past the end of
    /// GOhair wraps to 6.
    /// </summary>
    public void NextHat() {
        if (!hatactive) {
            GOhair[hair].SetActive(false);
            hair = 6;
            GOhair[hair].SetActive(true);
            hatactive = true;
        }
        else {
            GOhair[hair].SetActive(false);
            hair++;
            if (hair > GOhair.Length - 1)
                hair = 6;
            GOhair[hair].SetActive(true);
            hatactive = true;
        }
    }

    /// <summary>
    /// Steps backward through the hat slots: from 7 to 6, and from 6 to 5, which is below Length -
    /// 2 and so becomes 7.
    /// </summary>
    public void PrevHat() {
        if (!hatactive) {
            GOhair[hair].SetActive(false);
            hair = 7;
            GOhair[hair].SetActive(true);
            hatactive = true;
        }
        else {

            GOhair[hair].SetActive(false);
            hair--;
            if (hair < GOhair.Length - 2)
                hair = 7;
            GOhair[hair].SetActive(true);
            hatactive = true;
        }
    }

    /// <summary>
    /// Cycles hair styles 0 to Length - 3, skipping the two hat slots. With a hat on, hair is first
    /// set to 0 and then stepped, so it lands on 1. With eight entries, hair 5 is not below 5 and
    /// wraps to 0.
    /// </summary>
    public void Nexthair() {
        GOhair[hair].SetActive(false);
        if (hatactive)
            hair = 0;
        _hatactive = false;
        if (hair < GOhair.Length - 3) {
            hair++;
        }
        else {
            hair = 0;
        }
        GOhair[hair].SetActive(true);
    }

    /// <summary>
    /// With a hat on, hair starts at Length - 2 (6) and steps down to 5; from 0 it wraps to Length
    /// - 3.
    /// </summary>
    public void Prevhair() {
        GOhair[hair].SetActive(false);
        if (hatactive)
            hair = GOhair.Length - 2;
        _hatactive = false;
        if (hair > 0) {
            hair--;
        }
        else {
            hair = GOhair.Length - 3;
        }
        GOhair[hair].SetActive(true);
    }

    /// <summary>
    /// Chest wraps from the last entry to 0. Checklegs then shows or hides legs for the new chest.
    /// </summary>
    public void Nextchest() {
        GOchest[chest].SetActive(false);
        if (chest < GOchest.Length - 1) {
            chest++;
        }
        else {
            chest = 0;
        }
        GOchest[chest].SetActive(true);

        Checklegs();
    }

    public void Prevchest() {
        GOchest[chest].SetActive(false);
        chest--;
        if (chest < 0) {
            chest = GOchest.Length - 1;
        }
        GOchest[chest].SetActive(true);
        Checklegs();
    }

    /// <summary>
    /// Only moves the legs index and the active state; it shows the new legs part even under a
    /// dress chest.
    /// </summary>
    public void Nextlegs() {
        GOlegs[legs].SetActive(false);
        if (legs < GOlegs.Length - 1) {
            legs++;
        }
        else {
            legs = 0;
        }

        GOlegs[legs].SetActive(true);
    }

    public void Prevlegs() {
        GOlegs[legs].SetActive(false);
        if (legs > 0) {
            legs--;
        }
        else {
            legs = GOlegs.Length - 1;
        }
        GOlegs[legs].SetActive(true);
    }

    public void Nextfeet() {
        GOfeet[feet].SetActive(false);
        if (feet < GOfeet.Length - 1) {
            feet++;
        }
        else {
            feet = 0;
        }

        GOfeet[feet].SetActive(true);
    }

    public void Prevfeet() {
        GOfeet[feet].SetActive(false);
        if (feet > 0) {
            feet--;
        }
        else {
            feet = GOfeet.Length - 1;
        }

        GOfeet[feet].SetActive(true);
    }

    public void Nextskincolor(int todo) {
        ChangeMaterials(MATSkins, todo, ref MATSkins_Index);

    }

    public void Nextglasses(int todo) {
        ChangeMaterials(MATGlasses, todo, ref MATGlasses_Index);
    }

    public void Nexteyescolor(int todo) {
        ChangeMaterials(MATEyes, todo, ref MATEyes_Index);
    }

    public void Nextteethcolor(int todo) {
        ChangeMaterials(MATTeeth, todo, ref MATteeth_Index);
    }

    /// <summary>
    /// Each hair style has its own material list. For hats (6 and 7) no case matches, so nothing
    /// changes.
    /// </summary>
    public void Nexthaircolor(int todo) {
        switch (hair) {
            case 0: ChangeMaterials(MATHairA, todo, ref MAThair_Index); break;
            case 1: ChangeMaterials(MATHairB, todo, ref MAThair_Index); break;
            case 2: ChangeMaterials(MATHairC, todo, ref MAThair_Index); break;
            case 3: ChangeMaterials(MATHairD, todo, ref MAThair_Index); break;
            case 4: ChangeMaterials(MATHairE, todo, ref MAThair_Index); break;
            case 5: ChangeMaterials(MATHairF, todo, ref MAThair_Index); break;
        }
    }

    public void Nexthatcolor(int todo) {

        // Only the hat in use is recolored, from MATHatA for hair 6 or MATHatB for hair 7.
        if (hatactive) {
            if (hair == 6)
                ChangeMaterials(MATHatA, todo, ref MatHat_Index);
            if (hair == 7)
                ChangeMaterials(MATHatB, todo, ref MatHat_Index);
        }
    }

    /// <summary>
    /// Chest 0 and 1 use dress materials, 2 and 3 shirt materials, 4 sweater materials, and 5 and
    /// above T-shirt materials.
    /// </summary>
    public void Nextchestcolor(int todo) {
        if (chest < 2)
            ChangeMaterials(MATDress, todo, ref MATDress_Index);
        if (chest == 2 || chest == 3)
            ChangeMaterials(MATShirt, todo, ref MATJacket_Index);
        if (chest == 4)
            ChangeMaterials(MATSweater, todo, ref MATSweater_Index);
        if (chest > 4)
            ChangeMaterials(MATTshirt, todo, ref MATTshirt_Index);
    }
    public void Nextlegscolor(int todo) {
        // Legs 0 draws on the dress list and MATDress_Index, the same pair the dress chests use.
        if (legs == 0)
            ChangeMaterials(MATDress, todo, ref MATDress_Index);
        else
            ChangeMaterials(MATLegs, todo, ref MATLegs_Index);
    }
    public void Nextfeetcolor(int todo) {
        // Feet 0 and 1 share MATFeetA; feet 2 and 3 have their own lists, all sharing
        // MATFeet_Index.
        if (feet < 2)
            ChangeMaterials(MATFeetA, todo, ref MATFeet_Index);
        if (feet == 2)
            ChangeMaterials(MATFeetB, todo, ref MATFeet_Index);
        if (feet == 3)
            ChangeMaterials(MATFeetC, todo, ref MATFeet_Index);
    }

    /// <summary>
    /// Shows the current choice in each group; Checklegs runs last so that a dress chest hides the
    /// legs shown just above.
    /// </summary>
    public void UpdateFlags() {
        GOhair[hair].SetActive(true);
        GOglasses.SetActive(glassesactive);
        GOchest[chest].SetActive(true);
        GOfeet[feet].SetActive(true);
        GOlegs[legs].SetActive(true);
        Checklegs();
    }

    /// <summary>
    /// After re-showing the current parts, step code -1 makes each call reapply the stored index of
    /// each list instead of reading it from the meshes, so the saved colors come back on freshly
    /// reset skin.
    /// </summary>
    public void ResetModel() {
        Deactivateall();
        ResetSkin();
        UpdateFlags();
        Nexthatcolor(-1);
        ChangeMaterials(MATSkins, -1, ref MATSkins_Index);
        ChangeMaterials(MATHairA, -1, ref MAThair_Index);
        ChangeMaterials(MATHairB, -1, ref MAThair_Index);
        ChangeMaterials(MATHairC, -1, ref MAThair_Index);
        ChangeMaterials(MATHairD, -1, ref MAThair_Index);
        ChangeMaterials(MATHairE, -1, ref MAThair_Index);
        ChangeMaterials(MATHairF, -1, ref MAThair_Index);
        ChangeMaterials(MATGlasses, -1, ref MATGlasses_Index);
        ChangeMaterials(MATEyes, -1, ref MATEyes_Index);
        ChangeMaterials(MATTshirt, -1, ref MATTshirt_Index);
        ChangeMaterials(MATShirt, -1, ref MATJacket_Index);
        ChangeMaterials(MATSweater, -1, ref MATSweater_Index);
        ChangeMaterials(MATLegs, -1, ref MATLegs_Index);
        ChangeMaterials(MATFeetA, -1, ref MATFeet_Index);
        ChangeMaterials(MATFeetB, -1, ref MATFeet_Index);
        ChangeMaterials(MATTeeth, -1, ref MATteeth_Index);
        Nextskincolor(-1);

        Menu();
    }
    public void Randomize() {
        Deactivateall();
        ResetSkin();

        // The range covers all of GOhair, so a hat can be chosen; _hatactive is set directly to
        // agree with it.
        hair = Random.Range(0, GOhair.Length);
        GOhair[hair].SetActive(true);
        if (hair > 5)
            _hatactive = true;
        else
            _hatactive = false;


        chest = Random.Range(0, GOchest.Length);
        GOchest[chest].SetActive(true);
        legs = Random.Range(0, GOlegs.Length);
        // Legs are not activated here; Checklegs shows them only if the chest is not a dress.
        Checklegs();
        feet = Random.Range(0, GOfeet.Length);
        GOfeet[feet].SetActive(true);

        // Random.Range with ints excludes its upper bound, so this gives 0 to 3 and only 3 passes:
        // one chance in four for glasses.
        if (Random.Range(0, 4) > 2) {
            glassesactive = true;
            GOglasses.SetActive(true);
            ChangeMaterials(MATGlasses, 2, ref MATGlasses_Index);
        }
        else
            glassesactive = false;

        ChangeMaterials(MATEyes, 2, ref MATEyes_Index);
        ChangeMaterials(MATTeeth, 2, ref MATteeth_Index);
        // The bound is drawn again at each loop test, so the number of color steps is not one
        // fixed draw; the loop ends once i reaches a freshly drawn value.
        for (int i = 0; i < Random.Range(0, 4); i++) {
            Nexthaircolor(0);
        }
        for (int i = 0; i < Random.Range(0, 13); i++) {
            Nextfeetcolor(0);
        }

        // Legs colors are only stepped when Checklegs left the legs visible.
        if (legsactive) {
            for (int i = 0; i < Random.Range(0, 25); i++) {
                Nextlegscolor(0);
            }
        }
        for (int i = 0; i < Random.Range(0, 12); i++) {
            Nexthatcolor(0);
        }
        for (int i = 0; i < Random.Range(0, 17); i++) {
            Nextchestcolor(0);
        }
        for (int i = 0; i < Random.Range(0, 5); i++) {
            Nextskincolor(0);
        }
    }

    /// <summary>
    /// Builds a plain copy: it clones this object, deletes every inactive part and, if hidden, the
    /// glasses, and then removes this component from the clone.
    /// </summary>
    public void CreateCopy() {
        GameObject copyGlasses;
        GameObject GO = Instantiate(gameObject, transform.position, transform.rotation);
        // Walks from the last child down so that each deletion does not shift the children still
        // to be checked; child 0 is not checked.
        for (int i = 28; i > 0; i--) {
            if (!GO.transform.GetChild(i).gameObject.activeSelf) {

                DestroyImmediate(GO.transform.GetChild(i).gameObject);
            }
        }
        if (!GOglasses.activeSelf) {
            copyGlasses = GO.transform.Find("ROOT/TK/TK Pelvis/TK Spine/TK Spine1/TK Spine2/TK Neck/TK Head/Glasses").gameObject;
            DestroyImmediate(copyGlasses);
        }
        DestroyImmediate(GO.GetComponent<GirlTKPrefabMaker>());

    }
    /// <summary>
    /// Same as CreateCopy, but it also destroys the source object, leaving only the trimmed copy.
    /// </summary>
    public void FIX() {
        GameObject copyGlasses;
        GameObject GO = Instantiate(gameObject, transform.position, transform.rotation);

        for (int i = 28; i > 0; i--) {
            if (!GO.transform.GetChild(i).gameObject.activeSelf) {

                DestroyImmediate(GO.transform.GetChild(i).gameObject);
            }
        }
        if (!GOglasses.activeSelf) {
            copyGlasses = GO.transform.Find("ROOT/TK/TK Pelvis/TK Spine/TK Spine1/TK Spine2/TK Neck/TK Head/Glasses").gameObject;
            DestroyImmediate(copyGlasses);
        }
        DestroyImmediate(GO.GetComponent<GirlTKPrefabMaker>());
        DestroyImmediate(gameObject);
    }

    /// <summary>
    /// Looks in GO's renderer for a material whose name is in MAT; the last matching slot and its
    /// position in MAT are kept. If nothing matches, the renderer is left alone.
    /// </summary>
    void ChangeMaterial(GameObject GO, Object[] MAT, int todo, ref int MATindex) {
        bool found = false;
        int index = 0;
        Material[] mats;
        int matCount;
        mats = GO.GetComponent<Renderer>().sharedMaterials;
        matCount = GO.GetComponent<Renderer>().sharedMaterials.Length;
        for (int j = 0; j < matCount; j++) {
            for (int i = 0; i < MAT.Length; i++) {
                if (mats[j].name == MAT[i].name) {
                    index = j;

                    // With step code -1 the incoming index is kept, so the stored choice is
                    // reapplied instead of read from the mesh.
                    if (todo != -1) {
                        MATindex = i;
                    }

                    found = true;
                }
            }
        }

        if (found) {
            if (todo != -1) {
                // Codes: 0 next with wrap, 1 previous with wrap, 2 random, 3 first, 4 second to
                // last, 5 last. For example, with four entries and the mesh on entry 3, code 0
                // gives 4, which wraps to 0.
                if (todo == 0) {
                    MATindex = MATindex + 1;
                    if (MATindex > MAT.Length - 1) {
                        MATindex = 0;
                    }
                }

                if (todo == 1) {
                    MATindex = MATindex - 1;
                    if (MATindex < 0) {
                        MATindex = MAT.Length - 1;
                    }
                }

                if (todo == 2) {
                    MATindex = Random.Range(0, MAT.Length);
                }

                if (todo == 3) {
                    MATindex = 0;
                }
                if (todo == 4) {
                    MATindex = MAT.Length - 2;
                }
                if (todo == 5) {
                    MATindex = MAT.Length - 1;
                }
            }
            // Guards an index carried over from a longer list (the shared hair or feet index)
            // before it is used on this one.
            if (MATindex >= MAT.Length) {
                MATindex = 0;
            }
            mats[index] = MAT[MATindex] as Material;
            GO.GetComponent<Renderer>().sharedMaterials = mats;
        }

    }
    /// <summary>
    /// Applies one step to every bound part. Each part reads its own current material before
    /// stepping, and MATindex ends on the value of the last part that matched.
    /// </summary>
    void ChangeMaterials(Object[] MAT, int todo, ref int MATindex) {
        for (int i = 0; i < GOhair.Length; i++) {
            ChangeMaterial(GOhair[i], MAT, todo, ref MATindex);
        }

        ChangeMaterial(GOhead, MAT, todo, ref MATindex);
        ChangeMaterial(GOheadsimple, MAT, todo, ref MATindex);
        ChangeMaterial(GOglasses, MAT, todo, ref MATindex);

        for (int i = 0; i < GOchest.Length; i++) {
            ChangeMaterial(GOchest[i], MAT, todo, ref MATindex);
        }

        for (int i = 0; i < GOlegs.Length; i++) {
            ChangeMaterial(GOlegs[i], MAT, todo, ref MATindex);
        }

        for (int i = 0; i < GOfeet.Length; i++) {
            ChangeMaterial(GOfeet[i], MAT, todo, ref MATindex);
        }
    }

    /// <summary>
    /// Gives each material found in MAT1 its counterpart at the same position in MAT2. When MAT2 is
    /// shorter, the position is folded to i modulo 4, for example 6 becomes 6 - 4 = 2.
    /// </summary>
    void SwitchMaterial(GameObject GO, Object[] MAT1, Object[] MAT2) {
        Material[] mats;
        int matCount;
        int matindex = 0;
        mats = GO.GetComponent<Renderer>().sharedMaterials;
        matCount = GO.GetComponent<Renderer>().sharedMaterials.Length;
        for (int j = 0; j < matCount; j++) {
            for (int i = 0; i < MAT1.Length; i++) {
                if (mats[j].name == MAT1[i].name) {
                    matindex = i;
                    if (i > MAT2.Length - 1)
                        matindex = matindex - (int)Mathf.Floor(matindex / 4) * 4;
                    mats[j] = MAT2[matindex] as Material;
                    GO.GetComponent<Renderer>().sharedMaterials = mats;
                }
            }
        }
    }
}
