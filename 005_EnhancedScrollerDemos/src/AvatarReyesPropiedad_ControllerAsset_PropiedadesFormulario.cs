/*
 * Drives an avatar-editing form. It copies the active avatar's AvatarReyesData into spinners and
 * toggles, and it turns button clicks into calls on one of four maker objects, chosen by the
 * avatar type: Man, Woman, Boy or Girl. Each edit handler follows the same order: change the
 * maker, call ControllerAsset.FromAsset, repaint with ToForm, then call ToPath. ToPath writes the
 * widget values back into the data through ToPathInt and copies the active property onto each
 * asset's active-path sub-key. The inherited Cancel flag is shared state: ToForm holds it true
 * while filling widgets, and ToPath and the toggle handlers return early while it is set. Some
 * colour spinners are shared between material fields chosen by chest or jacket style, so ToFormINT
 * and ToPathInt must keep matching mappings.
 */
using PorralCore;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Form controller for AvatarReyesPropiedad. It leans on inherited members (Cancel, Cargando,
/// Iniciado, Assets, helperPTW, FromToPath) whose values decide the early returns in the methods
/// below.
/// </summary>
public class AvatarReyesPropiedad_ControllerAsset_PropiedadesFormulario : PropiedadesFormularioController
{
    /// <summary>
    /// ToFormINT enables this button only when something has been copied and the copied type equals
    /// the active avatar's type. A click can therefore only paste data of the same avatar type.
    /// </summary>
    public Button Paste;
    /// <summary>
    /// ToFormINT shows this toggle for Man and Woman and hides it for Boy and Girl. Its state is
    /// stored into D.elder by ToPathInt.
    /// </summary>
    public Toggle Elder;
    public GameObject PanelHat;
    /// <summary>
    /// ToFormINT hides this spinner's parent object for Boy and Girl and shows it for Man and
    /// Woman. Boy and Girl use the HatActive toggle instead.
    /// </summary>
    public UIWidgets.Spinner Hat;
    /// <summary>
    /// Visible, and synced from D.hatactive, only for Boy and Girl. ToPathInt reads it back only
    /// for those two types.
    /// </summary>
    public Toggle HatActive;
    /// <summary>
    /// Its parent object is visible only while D.hatactive is true, so the hat colour can be edited
    /// only when a hat is worn.
    /// </summary>
    public UIWidgets.Spinner MatHat_Index;
    /// <summary>
    /// Shown only for Man; Beard_click and BeardRandom_Click also act only on the Man maker.
    /// </summary>
    public GameObject PanelBeard;
    public Toggle Beard;
    /// <summary>
    /// After each repaint this object is active exactly when the Beard toggle is on.
    /// </summary>
    public GameObject BeardRandom;
    public GameObject PanelHair;
    public UIWidgets.Spinner Hair;
    public UIWidgets.Spinner MAThair_Index;
    public GameObject SkinPanel;
    /// <summary>
    /// Mirrors D.MATSkins_Index in both directions, the same way for every avatar type.
    /// </summary>
    public UIWidgets.Spinner Skin;
    /// <summary>
    /// Always shown for Man and always hidden for Boy and Girl. For Woman it is shown only with
    /// chest style 2 or 3.
    /// </summary>
    public GameObject TiePanel;
    public UIWidgets.Spinner Tie;
    /// <summary>
    /// Its parent is visible only when both D.tieactive and D.tieactivecolor are true.
    /// </summary>
    public UIWidgets.Spinner MATTie_Index;
    public GameObject EyesPanel;
    public UIWidgets.Spinner Eyes;
    public GameObject TeethsPanel;
    public UIWidgets.Spinner Teeths;
    public GameObject PanelGafas;
    public Toggle Glasses;
    /// <summary>
    /// Its parent follows D.glassesactive, the same flag that sets the Glasses toggle.
    /// </summary>
    public UIWidgets.Spinner MATGlasses_Index;
    /// <summary>
    /// Shown for Man and Woman only, which are also the only types whose makers get jacket style
    /// calls.
    /// </summary>
    public GameObject PanelJacket;
    public UIWidgets.Spinner jacket;
    /// <summary>
    /// One spinner for two material fields. It shows D.MATJacket_Index when the jacket style is 0
    /// and D.MATSweater_Index for any other style.
    /// </summary>
    public UIWidgets.Spinner MATJacket_Index;
    public GameObject ChestPanel;
    public UIWidgets.Spinner chest;
    /// <summary>
    /// Shared colour spinner for the chest slot. The data field it mirrors depends on avatar type
    /// and chest style, as laid out in ToFormINT and ToPathInt.
    /// </summary>
    public UIWidgets.Spinner MATTshirt_Index;
    public GameObject LegPanel;
    public UIWidgets.Spinner legs;
    /// <summary>
    /// Its parent follows D.legsactive.
    /// </summary>
    public UIWidgets.Spinner MATLegs_Index;
    public GameObject FeetPanel;
    public UIWidgets.Spinner feet;
    public UIWidgets.Spinner MATFeet_Index;
    /// <summary>
    /// Set in Init from the first asset. Every handler dereferences it without a null check, so it
    /// must be bound before any click arrives.
    /// </summary>
    public AvatarReyesPropiedad_ControllerAsset ControllerAsset;
    public override void Awake()
    {
        // The base Awake is skipped once the inherited Iniciado flag is set, so a repeated Awake
        // leaves the base state as it is.
        if (!Iniciado)
        {
            base.Awake();
        }
    }
    public override void Init(AssetBase[] Assets, TipoPropiedadObjeto TipoPropiedad)
    {
        base.Init(Assets, TipoPropiedad);
        // Only Assets[0] supplies the controller and the maker objects. The other assets are
        // reached later in ToPath through their own active sub-keys.
        ControllerAsset = Assets[0].DameController<AvatarReyesPropiedad_ControllerAsset>();
        // Forcing the dirty flag makes the following ToForm call repaint, because ToForm does
        // nothing while PropertyDirty is false.
        ControllerAsset.PropertyDirty = true;
        ToForm();
    }



    public override void ToForm()
    {
        // Re-entry guard: while a repaint is running, Cancel is true, so a nested ToForm caused by
        // widget changes returns at once.
        if (Cancel)
        {
            return;
        }
        // Widgets are refreshed only when the controller's PropertyDirty flag is set; otherwise
        // the call changes nothing.
        if (ControllerAsset.PropertyDirty)
        {
            // Cancel stays true for the whole fill. Toggle handlers and ToPath check it, so they
            // ignore the value changes made while the widgets are written.
            Cancel = true;
            base.ToForm();

            AvatarReyesPropiedad Prop = ControllerAsset.PropiedadActiva;
            // Cleared before the fill, so the next ToForm repaints only if something sets the flag
            // again.
            ControllerAsset.PropertyDirty = false;

            ToFormINT();
            // Released only after ToFormINT returns normally. An exception inside it would leave
            // Cancel true, and later ToForm and ToPath calls would then return early.
            Cancel = false;
        }

    }

    /// <summary>
    /// Handler for the HatActive toggle. Only the Boy and Girl makers receive the value; for the
    /// other types only the refresh sequence runs. It returns early during a repaint, so the isOn
    /// value written by ToFormINT is not pushed back.
    /// </summary>
    public void Hat_Click()
    {
        if (Cancel) return;

        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.hatactive = HatActive.isOn;
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.hatactive = HatActive.isOn;
                break;
        }
        // Order matters: FromAsset pulls the maker change into the controller, ToForm repaints
        // from it, and ToPath stores the widgets back into the data and applies the result to
        // every asset.
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }
    /// <summary>
    /// Copy buffer for Copy_Click and Paste_Click. An empty string means nothing has been copied,
    /// which keeps Paste disabled and makes Paste_Click do nothing.
    /// </summary>
    public string CopyXML = "";
    /// <summary>
    /// Starts as Null, so no real avatar type matches it and the Paste button stays disabled until
    /// a copy is made.
    /// </summary>
    public TipoAvatarReyes TipoAvatarCopy = TipoAvatarReyes.Null;

    /// <summary>
    /// Snapshots the active avatar as XML together with its type. The Paste button's enabled state
    /// is recomputed only on the next run of ToFormINT.
    /// </summary>
    public void Copy_Click()
    {
        CopyXML = ControllerAsset.PropiedadActiva.AvatarReyesData.ToXML();
        TipoAvatarCopy = ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo;
    }

    public void Paste_Click()
    {
        // Only emptiness is checked here. The type match is enforced only through the Paste
        // button's interactable state.
        if (CopyXML != "")
        {
            ControllerAsset.PropiedadActiva.AvatarReyesData.FromXML(CopyXML);
            ToForm();
            ToPath();
            ControllerAsset.PropiedadActiva.AvatarReyesData.FromXML(CopyXML);
            ToForm();
            ToPath();
        }
    }
    /// <summary>
    /// Hat styles are cycled only for Man and Woman. For Boy and Girl the switch matches no case,
    /// but the refresh sequence still runs.
    /// </summary>
    public void Hat_Next()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nexthat();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nexthat();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    public void Hat_Prev()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Prevhat();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Prevhat();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }


    /// <summary>
    /// Both hat colour buttons call the maker's Nexthatcolor. This one passes 0 and
    /// MatHat_Index_Prev passes 1, so the argument is the only difference between the two buttons.
    /// </summary>
    public void MatHat_Index_Next()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nexthatcolor(0);
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nexthatcolor(0);
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nexthatcolor(0);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nexthatcolor(0);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    public void MatHat_Index_Prev()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nexthatcolor(1);
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nexthatcolor(1);
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nexthatcolor(1);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nexthatcolor(1);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }


    public void Hair_Next()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nexthair();
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nexthair();
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nexthair();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nexthair();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    public void Hair_Prev()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Prevhair();
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Prevhair();
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Prevhair();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Prevhair();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Unlike the hat colour pair, the integer comes from the UI event. One handler serves both
    /// directions and forwards the value unchanged to the maker for the current type.
    /// </summary>
    public void MAThair_Index_click(int todo)
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nexthaircolor(todo);
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nexthaircolor(todo);
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nexthaircolor(todo);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nexthaircolor(todo);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }
    /// <summary>
    /// Same pattern as the hair colour handler. The UI-supplied integer goes to Nextskincolor; the
    /// new value comes back into the Skin spinner on repaint.
    /// </summary>
    public void Skin_Click(int todo)
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextskincolor(todo);
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nextskincolor(todo);
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nextskincolor(todo);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextskincolor(todo);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Forwards the UI integer to Nexteyescolor for all four types. No spinner value is read here;
    /// the maker holds the change.
    /// </summary>
    public void Eyes_Click(int todo)
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nexteyescolor(todo);
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nexteyescolor(todo);
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nexteyescolor(todo);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nexteyescolor(todo);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }
    /// <summary>
    /// Routes the glasses spinner's integer to the maker's Nextglasses for every avatar type.
    /// </summary>
    public void MATGlasses_Index_click(int todo)
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextglasses(todo);
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nextglasses(todo);
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nextglasses(todo);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextglasses(todo);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Jacket styles exist only for Man and Woman, which matches PanelJacket being shown only for
    /// those types.
    /// </summary>
    public void Jacket_Prev()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Prevjacket();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Prevjacket();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    public void Jacket_Next()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextjacket();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextjacket();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// After the maker change, ToFormINT decides again whether the spinner shows the jacket or the
    /// sweater index, based on the jacket style.
    /// </summary>
    public void MATJacket_Index_click(int todo)
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextjacketcolor(todo);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextjacketcolor(todo);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }
    //=============chest=====
    public void chest_Prev()
    {
        // Changing the chest style also changes which material field the shared MATTshirt_Index
        // spinner stands for. For example, a Boy moving from chest 2 to chest 3 switches it from
        // MATSweater_Index to MATTshirt_Index.
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Prevchest();
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Prevchest();
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Prevchest();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Prevchest();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    public void chest_Next()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextchest();
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nextchest();
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nextchest();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextchest();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Forwards the Teeths spinner's integer to Nextteethcolor for all four types.
    /// </summary>
    public void Teeths_Index_click(int todo)
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextteethcolor(todo);
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nextteethcolor(todo);
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nextteethcolor(todo);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextteethcolor(todo);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Changes the chest colour in the maker. On repaint, the shared spinner re-reads whichever
    /// field matches the current chest style.
    /// </summary>
    public void MATTshirt_Index_click(int todo)
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextchestcolor(todo);
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nextchestcolor(todo);
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nextchestcolor(todo);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextchestcolor(todo);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }
    //=============TIE=====

    public void Tie_Next()
    {
        // Tie styles are cycled only for Man and Woman. For a Woman the tie panel is visible only
        // with chest style 2 or 3.
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nexttie();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nexttie();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    public void Tie_Prev()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Prevtie();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Prevtie();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Tie colour exists only for Man and Woman. The spinner's parent stays hidden unless both tie
    /// flags in the data are true.
    /// </summary>
    public void MATTie_Index_click(int todo)
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nexttiecolor(todo);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nexttiecolor(todo);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }
    //========legs=====

    public void Legs_Next()
    {
        // Leg style cycling applies to all four types. The legs colour spinner's parent then
        // follows D.legsactive on repaint.
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextlegs();
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nextlegs();
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nextlegs();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextlegs();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }


    public void Legs_Prev()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Prevlegs();
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Prevlegs();
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Prevlegs();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Prevlegs();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Forwards the legs colour integer to the maker for the current type.
    /// </summary>
    public void MATLegs_Index_click(int todo)
    {

        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextlegscolor(todo);
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nextlegscolor(todo);
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nextlegscolor(todo);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextlegscolor(todo);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }
    //=====feets======
    public void Feets_Next()
    {

        // Foot style cycling for all four types, followed by the usual refresh sequence.
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextfeet();
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nextfeet();
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nextfeet();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextfeet();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();

    }

    public void Feets_Prev()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Prevfeet();
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Prevfeet();
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Prevfeet();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Prevfeet();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }


    /// <summary>
    /// The maker for the current type randomises its own parts. The usual refresh then pushes the
    /// new look into the widgets and onto every asset.
    /// </summary>
    public void Random_Click()
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Randomize();
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Randomize();
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Randomize();
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Randomize();
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Forwards the feet colour integer to Nextfeetcolor for the current type.
    /// </summary>
    public void MATFeet_Index_Click(int todo)
    {
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.Nextfeetcolor(todo);
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.Nextfeetcolor(todo);
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.Nextfeetcolor(todo);
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.Nextfeetcolor(todo);
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Ignores toggles while a repaint is running, because ToFormINT writes Glasses.isOn. Otherwise
    /// it copies the toggle into the current maker.
    /// </summary>
    public void Glasses_Click()
    {
        if (Cancel) return;
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.glassesactive = Glasses.isOn;
                break;

            case TipoAvatarReyes.Boy:
                ControllerAsset.BoyMaker.glassesactive = Glasses.isOn;
                break;

            case TipoAvatarReyes.Girl:
                ControllerAsset.GirlMaker.glassesactive = Glasses.isOn;
                break;

            case TipoAvatarReyes.Woman:
                ControllerAsset.FemaleMaker.glassesactive = Glasses.isOn;
                break;

        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Copies the active AvatarReyesData into the widgets and sets panel visibility per type. It
    /// runs only inside ToForm with Cancel held true, and ToPathInt must invert each mapping used
    /// here.
    /// </summary>
    private void ToFormINT()
    {
        // The button is enabled only for a non-empty copy whose stored type equals the active
        // avatar's type.
        Paste.interactable = ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo == TipoAvatarCopy && CopyXML != "";
        AvatarReyesData D = ControllerAsset.PropiedadActiva.AvatarReyesData;

        //GENERAL
        Hair.Value = D.hair;
        // Style indices go straight into the spinners. jacket.Value set here is read again below
        // to pick the jacket colour field.
        chest.Value = D.chest;
        legs.Value = D.legs;
        feet.Value = D.feet;
        Tie.Value = D.tie;
        jacket.Value = D.jacket;
        //BOWTIE
        MATTie_Index.Value = D.MATBowtie_Index;
        //HAIR
        MAThair_Index.Value = D.MAThair_Index;
        //GLASSES
        MATGlasses_Index.Value = D.MATGlasses_Index;
        //TSHIRT
        MATTshirt_Index.Value = D.MATTshirt_Index;
        //LEGS
        MATLegs_Index.Value = D.MATLegs_Index;
        //FEET
        MATFeet_Index.Value = D.MATFeet_Index;
        //HATCOLORINDEX
        MatHat_Index.Value = D.MATHat_Index;
        //TIEINDEX
        MATTie_Index.Value = D.MATTie_Index;
        // The skin colour index is the same field for every type, so it is set before the per-type
        // switch.
        Skin.Value = D.MATSkins_Index;

        // Per-type layout. It also resolves the shared colour spinners; for example, a Girl with
        // chest 4 shows MATSweater_Index in MATTshirt_Index, while chest 5 shows MATTshirt_Index
        // itself.
        switch (D.Tipo)
        {
            case TipoAvatarReyes.Man:
                PanelBeard.SetActive(true);
                HatActive.gameObject.SetActive(false);
                PanelJacket.gameObject.SetActive(true);
                TiePanel.gameObject.SetActive(true);
                Hat.gameObject.transform.parent.gameObject.SetActive(true);
                Elder.gameObject.SetActive(true);

                // jacket.Value was just set from D.jacket, so style 0 shows the jacket colour and
                // any other style shows the sweater colour.
                if (jacket.Value == 0)
                {
                    MATJacket_Index.Value = D.MATJacket_Index;
                }
                else
                {
                    MATJacket_Index.Value = D.MATSweater_Index;
                }
                break;

            case TipoAvatarReyes.Boy:
                PanelBeard.SetActive(false);
                Elder.gameObject.SetActive(false);
                TiePanel.gameObject.SetActive(false);
                HatActive.gameObject.SetActive(true);
                PanelJacket.gameObject.SetActive(false);
                // Syncs the hat toggle only for Boy and Girl, the only types where it is visible.
                HatActive.isOn = D.hatactive;

                if (jacket.Value == 0)
                {
                    MATJacket_Index.Value = D.MATJacket_Index;
                }
                else
                {
                    MATJacket_Index.Value = D.MATSweater_Index;
                }
                Hat.gameObject.transform.parent.gameObject.SetActive(false);

                // Boy mapping: chest 0 or 1 uses the jacket material, chest 2 the sweater
                // material, and chest 3 and up the T-shirt material. ToPathInt stores back with
                // the same split.
                if (D.chest < 2)
                {
                    MATTshirt_Index.Value = D.MATJacket_Index;
                }

                if (D.chest == 2)
                {
                    MATTshirt_Index.Value = D.MATSweater_Index;
                }

                if (D.chest > 2)
                {
                    MATTshirt_Index.Value = D.MATTshirt_Index;
                }
                break;

            case TipoAvatarReyes.Girl:
                PanelBeard.SetActive(false);
                Elder.gameObject.SetActive(false);
                TiePanel.gameObject.SetActive(false);
                HatActive.gameObject.SetActive(true);
                PanelJacket.gameObject.SetActive(false);
                HatActive.isOn = D.hatactive;

                if (jacket.Value == 0)
                {
                    MATJacket_Index.Value = D.MATJacket_Index;
                }
                else
                {
                    MATJacket_Index.Value = D.MATSweater_Index;
                }
                Hat.gameObject.transform.parent.gameObject.SetActive(false);

                // Girl mapping: chest 0 or 1 uses the dress material, 2 or 3 the jacket material,
                // 4 the sweater material, and 5 and up the T-shirt material.
                if (D.chest < 2)
                {
                    MATTshirt_Index.Value = D.MATDress_Index;
                }

                if (D.chest == 2 || D.chest == 3)
                {
                    MATTshirt_Index.Value = D.MATJacket_Index;
                }

                if (D.chest == 4)
                {
                    MATTshirt_Index.Value = D.MATSweater_Index;
                }

                if (D.chest > 4)
                {
                    MATTshirt_Index.Value = D.MATTshirt_Index;
                }
                break;

            case TipoAvatarReyes.Woman:
                PanelBeard.SetActive(false);
                // For a Woman the tie panel is visible only with chest style 2 or 3.
                TiePanel.gameObject.SetActive(D.chest == 2 || D.chest == 3);

                // With chest 2 neither branch runs, so the spinner keeps the MATTshirt_Index value
                // assigned before the switch.
                if (D.chest < 2)
                {
                    MATTshirt_Index.Value = D.MATDress_Index;
                }

                if (D.chest > 2)
                {
                    MATTshirt_Index.Value = D.MATTshirt_Index;
                }

                // These two checks are overridden by the jacket.Value check further down. Because
                // jacket.Value equals D.jacket, styles 0 and 1 give the same result either way,
                // and styles above 1 end on the sweater index.
                if (D.jacket == 0)
                {
                    MATJacket_Index.Value = D.MATJacket_Index;
                }
                    
                if (D.jacket == 1)
                {
                    MATJacket_Index.Value = D.MATSweater_Index;
                }

                HatActive.gameObject.SetActive(false);
                PanelJacket.gameObject.SetActive(true);
                Hat.gameObject.transform.parent.gameObject.SetActive(true);
                Elder.gameObject.SetActive(true);

                if (jacket.Value == 0)
                {
                    MATJacket_Index.Value = D.MATJacket_Index;
                }
                else
                {
                    MATJacket_Index.Value = D.MATSweater_Index;
                }
                break;
        }

        // Runs before Beard.isOn is refreshed; the repeat at the end uses the updated toggle.
        BeardRandom.SetActive(Beard.isOn);
        // The tie colour spinner needs both tie flags; one flag alone keeps its parent hidden.
        MATTie_Index.transform.parent.gameObject.SetActive(D.tieactive && D.tieactivecolor);
        MATGlasses_Index.transform.parent.gameObject.SetActive(D.glassesactive);

        MATJacket_Index.transform.parent.gameObject.SetActive(D.jacketactive);
        MatHat_Index.transform.parent.gameObject.SetActive(D.hatactive);
        MATLegs_Index.transform.parent.gameObject.SetActive(D.legsactive);

        // Setting isOn raises the Toggle's onValueChanged. The handlers in this class that read
        // these toggles return early while Cancel is true, so these writes are not echoed back.
        Elder.isOn = D.elder;
        Glasses.isOn = D.glassesactive;
        Beard.isOn = D.beardactive;
        BeardRandom.SetActive(Beard.isOn);



    }

    /// <summary>
    /// Only the Man maker has a beard, so other types just run the refresh sequence.
    /// </summary>
    public void BeardRandom_Click()
    {

        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:               
                ControllerAsset.MaleMaker.Randombeard();
                break;
        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// Ignored during a repaint. Otherwise it passes the Beard toggle to the Man maker only.
    /// </summary>
    public void Beard_click()
    {
        if (Cancel) return;
        switch (ControllerAsset.PropiedadActiva.AvatarReyesData.Tipo)
        {
            case TipoAvatarReyes.Man:
                ControllerAsset.MaleMaker.beardactive = Beard.isOn; 
                break;
        }
        ControllerAsset.FromAsset();
        ToForm();
        ToPath();
    }

    /// <summary>
    /// The default write-back also applies the result to each asset's GameObject, by passing
    /// Refresh as true.
    /// </summary>
    public override void ToPath()
    {
        ToPath(true);
    }

    /// <summary>
    /// Stores widget values into the active data and copies the active property to every asset. It
    /// is skipped while loading (Cargando) or during a repaint (Cancel), so programmatic widget
    /// changes are not written back.
    /// </summary>
    public override void ToPath(bool Refresh)
    {
        if (Cargando || Cancel) return;
        base.ToPath(Refresh);

        try
        {
            // FromToPath is true while this write-back runs. It is reset after the try/catch,
            // whether or not an exception occurred.
            FromToPath = true;

            int MAX = Assets.Length;
            for (int i = 0; i < MAX; ++i)
            {
                // Each asset's own sub-key on its active path receives the copy.
                AvatarReyesPropiedad Prop = DameSubkeyActiva(Assets[i]);
                // ToPathInt writes into the controller's active data, not into Prop.
                // CopyPropiedadTo then moves that state to this asset's sub-key.
                ToPathInt();
                ControllerAsset.PropiedadActiva.CopyPropiedadTo(Prop);

                if (Refresh)
                {
                    // With Refresh false, the sub-key is updated but the GameObject is not
                    // reapplied.
                    Prop.isDirty = true;
                    Prop.AplicarTo(Assets[i].GameObject);
                }

                // Called once per asset, after that asset has been updated.
                helperPTW.Refresh();
            }
        }

        catch(Exception e)
        {
            // Any exception ends the loop, so assets after the failing one are not updated. Only
            // the stack trace is logged.
            Debug.LogError("Error en ToPath: " + e.StackTrace);
        }

        FromToPath = false;
    }
    /// <summary>
    /// Inverse of ToFormINT: reads the widgets into the active AvatarReyesData. The shared spinners
    /// are routed by the D.chest and D.jacket values written just above; for example, a Boy with
    /// chest 2 stores MATTshirt_Index.Value into MATSweater_Index.
    /// </summary>
    private void ToPathInt()
    {
        AvatarReyesData D = ControllerAsset.PropiedadActiva.AvatarReyesData;
        D.hair = Hair.Value;
        D.chest = chest.Value;
        D.legs = legs.Value;
        D.feet = feet.Value;
        D.tie = Tie.Value;
        D.jacket = jacket.Value;
        //TIEINDEX
        D.MATTie_Index = MATTie_Index.Value;
        //HAIR
        D.MAThair_Index = MAThair_Index.Value;
        //GLASSES
        D.MATGlasses_Index = MATGlasses_Index.Value;
        //TSHIRT
        D.MATTshirt_Index = MATTshirt_Index.Value;
        //HAT
        if (D.Tipo == TipoAvatarReyes.Boy || D.Tipo == TipoAvatarReyes.Girl)
        {
            // HatActive is visible and synced only for Boy and Girl, so for Man and Woman
            // D.hatactive is left unchanged here.
            D.hatactive = HatActive.isOn;
        }

        //LEGS
        D.MATLegs_Index = MATLegs_Index.Value;
        //FEET
        D.MATFeet_Index = MATFeet_Index.Value;
        //HATCOLORINDEX
        D.MATHat_Index = MatHat_Index.Value;
        //GLASSES
        D.glassesactive = Glasses.isOn;

        // Stored for every type, although the Elder toggle is shown only for Man and Woman.
        D.elder = Elder.isOn;

        //SKIN
        D.MATSkins_Index =  Skin.Value;

        switch (D.Tipo)
        {
            case TipoAvatarReyes.Man:
                // Same jacket split as ToFormINT: style 0 stores into MATJacket_Index, any other
                // style into MATSweater_Index.
                if (D.jacket == 0)
                {
                    D.MATJacket_Index = MATJacket_Index.Value;
                }
                else
                {
                    D.MATSweater_Index = MATJacket_Index.Value;
                }
                break;

            case TipoAvatarReyes.Boy:
                // Mirrors the Boy mapping in ToFormINT: chest 0 or 1 goes to the jacket field, 2
                // to the sweater field, and 3 and up to the T-shirt field.
                if (D.chest < 2)
                {
                    D.MATJacket_Index = MATTshirt_Index.Value;
                }

                if (D.chest == 2)
                {
                    D.MATSweater_Index = MATTshirt_Index.Value;
                }

                if (D.chest > 2)
                {
                    D.MATTshirt_Index = MATTshirt_Index.Value;
                }
                break;

            case TipoAvatarReyes.Girl:
                if (D.chest < 2)
                {
                    D.MATDress_Index = MATTshirt_Index.Value;
                }

                if (D.chest == 2 || D.chest == 3)
                {
                    D.MATJacket_Index = MATTshirt_Index.Value;
                }

                if (D.chest == 4)
                {
                    D.MATSweater_Index = MATTshirt_Index.Value;
                }

                if (D.chest > 4)
                {
                    D.MATTshirt_Index = MATTshirt_Index.Value;
                }
                break;

            case TipoAvatarReyes.Woman:
                {
                    // Chest 2 writes nothing in this block beyond the MATTshirt_Index assignment
                    // made before the switch.
                    if (D.chest < 2)
                    {
                        D.MATDress_Index = MATTshirt_Index.Value;
                    }

                    if (D.chest > 2)
                    {
                        D.MATTshirt_Index = MATTshirt_Index.Value;
                    }

                    // Here the Woman's jacket branches copy from the data into the MATJacket_Index
                    // spinner, taking D.MATJacket_Index or D.MATSweater_Index by jacket style.
                    if (D.jacket == 0)
                    {
                        MATJacket_Index.Value = D.MATJacket_Index;
                    }

                    if (D.jacket == 1)
                    {
                        MATJacket_Index.Value = D.MATSweater_Index;
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Returns the asset's active-path sub-key of the AvatarReyesPropiedad kind. The as-cast yields
    /// null when that sub-key is of another type.
    /// </summary>
    public AvatarReyesPropiedad DameSubkeyActiva(AssetBase Asset)
    {
        AvatarReyesPropiedad Prop;
        if (helperPTW.EditandoMeshMaker)
        {
            Prop = Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.AvatarReyesPropiedad) as AvatarReyesPropiedad;
        }
        else
        {
            Prop = Asset.PathActivo.DameSubKeyActiva(TipoPropiedadObjeto.AvatarReyesPropiedad) as AvatarReyesPropiedad;
        }
        return Prop;

    }

}
