/*
 * Runs the tank equipment screen: for the tank being viewed, it fills a button list of part
 * options for each equipment slot, lets the player pick options, buy a single locked option, or
 * pay for all selected options at once, and shows the resulting stats against a baseline.
 * TurnOnEquipment must run first, because it sets Maindata and TankSample before activating the
 * object. That activation triggers OnEnable, which loads the saved equipment data, finds this
 * tank's entry and builds every option list. Picking an option only edits CatchedData in memory
 * and redraws the preview model and stat texts; coins and storage change only in BuyConfirm and
 * ConfirmPurchaseAll. Each option handler receives this component through SetupEquipUI, and the
 * public selection and buy methods take the option's parent, slot type and index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class EquipmentUI_System : MonoBehaviour
{
    [Header("World Components: ")]
    public MainMenu_Manager mainmenumanager;
    public GameObject NormalButtonPack;
    public GameObject MainMenuEnvironment;
    [Header("Display Component:")]
    public Material BlurMaterial;
    /// <summary>
    /// Local position given to the main camera while this screen is open; ReturnToMainMenu puts the
    /// camera back at zero.
    /// </summary>
    public Vector3 CameraLocalPos;
    /// <summary>
    /// IncreaseColor marks a change for the better, DecreaseColor a change for the worse and
    /// NoChangeColor an unchanged value; for reload and weight, FormatTextWith swaps the first two
    /// because lower is better there.
    /// </summary>
    public Color IncreaseColor, DecreaseColor, NoChangeColor;

    /// <summary>
    /// TankDatabase of the viewed tank, set in TurnOnEquipment; its model is redrawn as options
    /// change.
    /// </summary>
    private TankDatabase TankSample;
    [Header("Buy Confirm")]
    public GameObject CheckBoard;
    public Text CurrentPrice;
    public FocusUI_Engine FocusUI;
    public GameObject NotEnoughCoin;
    /// <summary>
    /// Pending single purchase: GenerateBuyConfirm stores the price, option index, option parent
    /// and slot type here, and BuyConfirm reads them once the player confirms.
    /// </summary>
    private int tempPrice;
    private int tempIndex;
    private Transform tempOptionParent;
    private EquipOptionType tempEquipType;
    [Header("Apply Verfify Confirm")]
    public GameObject ApplyBoard;
    public Text TotalPrice;
    public GameObject BuyAndApplyBoard;


    [Header("Option Parents: ")]
    public Transform MainGunOption;
    public Transform BodyFrontOption;
    public Transform BodySideOption;
    public Transform BodyRearSideOption;
    public Transform TurretFrontOption;
    public Transform TurretSideOption;
    public Transform TurretRearOption;
    public Transform EngineOption;
    public Transform WheelOption;
    public Transform SmokeOption;
    public Transform RadioOption;


    [Space]
    private TankEquipSaveData CatchedData;
    /// <summary>
    /// Position of this tank's entry in every per-slot ID and state list, found by VerifyName in
    /// OnEnable.
    /// </summary>
    private int DataIndex;
    public TankInstallerData Maindata;
    /// <summary>
    /// Price of all selected unpurchased options; CheckAndConfirmChange sets it and
    /// ConfirmPurchaseAll charges it, so that board has to be opened through CheckAndConfirmChange
    /// first.
    /// </summary>
    private int totalneed;

    [Header("UI Buttons")]
    public Transform ArmourBoardButton;
    public Transform FirePowerBoardButton;
    public Transform ManeuverBoardButton;
    public Transform CombatPowerBoardButton;
    public Transform ArmourBoard;
    public Transform FirePowerBoard;
    public Transform ManeuverBoard;
    public Transform CombatPowerBoard;


    [Header("UI Text:")]
    public Text BFront_TEXT;
    public Text BSide_TEXT;
    public Text BRear_TEXT;
    public Text TFront_TEXT;
    public Text TSide_TEXT;
    public Text TRear_TEXT;
    public Text APDam_TEXT;
    public Text APPen_TEXT;
    public Text HEDam_TEXT;
    public Text HEPen_TEXT;
    public Text Reload_TEXT;
    public Text SheelSpeed_TEXT;
    public Text HERange_TEXT;
    public Text StunDuration_TEXT;
    public Text Weight_TEXT;
    public Text EnginePower_TEXT;
    public Text MaxSpeed_TEXT;
    public Text Accelerate_TEXT;
    public Text HitPoint_TEXT;
    public Text DPM_TEXT;
    public Text SignalRange_TEXT;



    /// <summary>
    /// Running stat totals: ReCalculateAndRefreshNumber resets them to the tank's base values or to
    /// zero, and LoadAndCalculate adds each selected item's values.
    /// </summary>
    private float bfront, bside, brear, tfront, tside, trear;
    private int apdam, appen, hedam, hepen, herange, sheelspeed, stunduration, weight;
    private float reload, enginepower, maxspeed, accelerate;
    private float hitpoint;
    private float dpm;
    private float signalrange;

    private void OnEnable()
    {
        // Runs when TurnOnEquipment activates the object, so Maindata already belongs to the
        // viewed tank. The data is saved right after LoadOrCreate, so whatever entry it returned
        // is in storage before any edit.
        CatchedData = SaveLoadSystem.LoadEquip();

        DataIndex = CatchedData.LoadOrCreate(Maindata.VerifyName);
        SaveLoadSystem.SaveEquip(CatchedData);

        // Each slot's buttons are built from this tank's saved selection index and unlock flags; a
        // slot with no options hides its group.
        GenerateAllItems(EquipOptionType.MainGun, MainGunOption, Maindata.MainGunEquip, CatchedData.MainGunID[DataIndex], CatchedData.MainGunState);
        GenerateAllItems(EquipOptionType.BodyFront, BodyFrontOption, Maindata.BFrontEquip, CatchedData.BodyFrontID[DataIndex], CatchedData.BodyFrontState);
        GenerateAllItems(EquipOptionType.BodySide, BodySideOption, Maindata.BSideEquip, CatchedData.BodySideID[DataIndex], CatchedData.BodySideState);
        GenerateAllItems(EquipOptionType.BodyRear, BodyRearSideOption, Maindata.BRearEquip, CatchedData.BodyRearID[DataIndex], CatchedData.BodyRearState);
        GenerateAllItems(EquipOptionType.TurretFront, TurretFrontOption, Maindata.TFrontEquip, CatchedData.TurretFrontID[DataIndex], CatchedData.TurretFrontState);
        GenerateAllItems(EquipOptionType.TurretSide, TurretSideOption, Maindata.TSideEquip, CatchedData.TurretSideID[DataIndex], CatchedData.TurretSideState);
        GenerateAllItems(EquipOptionType.TurretRear, TurretRearOption, Maindata.TRearEquip, CatchedData.TurretRearID[DataIndex], CatchedData.TurretRearState);
        GenerateAllItems(EquipOptionType.Engine, EngineOption, Maindata.EngineEquip, CatchedData.EngineID[DataIndex], CatchedData.EngineState);
        GenerateAllItems(EquipOptionType.Smoke, SmokeOption, Maindata.SmokeEquip, CatchedData.SmokeID[DataIndex], CatchedData.SmokeState);
        GenerateAllItems(EquipOptionType.Wheel, WheelOption, Maindata.WheelEquip, CatchedData.WheelID[DataIndex], CatchedData.WheelState);
        GenerateAllItems(EquipOptionType.Radio, RadioOption, Maindata.RadioEquip, CatchedData.RadioID[DataIndex], CatchedData.RadioState);
        // Stats are computed only after all lists are built, so they start from the saved
        // selections.
        ReCalculateAndRefreshNumber();
    }

    public void TurnOnEquipment()
    {
        Camera.main.transform.localPosition = CameraLocalPos;

        // Maindata must be set before SetActive(true) below, because activating the object runs
        // OnEnable, which reads Maindata.
        TankSample = mainmenumanager.ViewingTank.GetComponent<TankDatabase>();
        TankSample.Flag.SetActive(false);
        Maindata = TankSample.data;

        MainMenuEnvironment.gameObject.SetActive(false);
        NormalButtonPack.gameObject.SetActive(false);
        
        this.gameObject.SetActive(true);
    }

    public void ReturnToMainMenu()
    {
        // Refreshes the coin display so that a purchase made on this screen shows on the main
        // menu.
        mainmenumanager.RefreshCoinCollected();
        NormalButtonPack.SetActive(true);
        Camera.main.transform.localPosition = Vector3.zero;
        
        MainMenuEnvironment.gameObject.SetActive(true);
        ApplyBoard.SetActive(false);
        BuyAndApplyBoard.SetActive(false);
        this.gameObject.SetActive(false);

        // Redraws the viewed tank with the no-argument RefreshSample, not with the CatchedData and
        // BlurMaterial overload used while picking options.
        TankSample.RefreshSample();
        TankSample.Flag.SetActive(true);
    }

    /// <summary>
    /// Sets the unlock flag of option index in the slot list chosen by equiptype, always inside the
    /// tank entry at DataIndex. An equiptype outside the eleven cases leaves the data unchanged.
    /// BuyConfirm applies it both to the freshly loaded save data and to CatchedData.
    /// </summary>
    private void UpdateDataWith(TankEquipSaveData targetData, EquipOptionType equiptype, int index, bool UnlockedValue)
    {
        switch (equiptype)
        {
            case EquipOptionType.MainGun:
                targetData.MainGunState[DataIndex].Unlocked[index] = UnlockedValue;
                break;
            case EquipOptionType.BodyFront:
                targetData.BodyFrontState[DataIndex].Unlocked[index] = UnlockedValue;
                break;
            case EquipOptionType.BodySide:
                targetData.BodySideState[DataIndex].Unlocked[index] = UnlockedValue;
                break;
            case EquipOptionType.BodyRear:
                targetData.BodyRearState[DataIndex].Unlocked[index] = UnlockedValue;
                break;

            case EquipOptionType.TurretFront:
                targetData.TurretFrontState[DataIndex].Unlocked[index] = UnlockedValue;
                break;
            case EquipOptionType.TurretSide:
                targetData.TurretSideState[DataIndex].Unlocked[index] = UnlockedValue;
                break;
            case EquipOptionType.TurretRear:
                targetData.TurretRearState[DataIndex].Unlocked[index] = UnlockedValue;
                break;
            case EquipOptionType.Smoke:
                targetData.SmokeState[DataIndex].Unlocked[index] = UnlockedValue;
                break;

            case EquipOptionType.Engine:
                targetData.EngineState[DataIndex].Unlocked[index] = UnlockedValue;
                break;
            case EquipOptionType.Wheel:
                targetData.WheelState[DataIndex].Unlocked[index] = UnlockedValue;
                break;
            case EquipOptionType.Radio:
                targetData.RadioState[DataIndex].Unlocked[index] = UnlockedValue;
                break;

        }
    }

    public void SaveCatchedDataToMemory()
    {
        SaveLoadSystem.SaveEquip(CatchedData);
    }

    /// <summary>
    /// Opens one of two boards: if any selected option still has to be bought, the buy-and-apply
    /// board showing the total price; otherwise the plain apply board.
    /// </summary>
    public void CheckAndConfirmChange()
    {
        totalneed = CatchedData.GetTotalUnPurchaseWith(Maindata);
        if (totalneed > 0)
        {
           mainmenumanager.RefreshCoinCollected();
           BuyAndApplyBoard.SetActive(true);
           TotalPrice.text = totalneed.ToString();
        }
        else
        {
            ApplyBoard.SetActive(true);
        }
    }

    /// <summary>
    /// Charges totalneed from the stored coins. With 1000 coins and totalneed 800, the result of
    /// 200 is saved. With totalneed 1200 the result is -200, so only NotEnoughCoin is shown and
    /// coins and data stay unchanged.
    /// </summary>
    public void ConfirmPurchaseAll()
    {
        int current = SaveLoadSystem.LoadCoinCollected();
        int result = current - totalneed;
        if (result >= 0)
        {
            // The equipment data is saved before the coin count, and the screen closes only when
            // the purchase succeeds.
            CatchedData.ConfirmAllSelectionUnPurchase(Maindata);
            SaveCatchedDataToMemory();
            SaveLoadSystem.SaveCoinCollected(result);
            ReturnToMainMenu();
        }
        else NotEnoughCoin.SetActive(true);
    }

    #region EquipSelection
    /// <summary>
    /// Binds the buttons under OptionParent to SOData by position: child i shows item i, is marked
    /// selected when i equals selectionIndex, and takes its unlock flag from this tank's state
    /// entry. Children beyond SOData are hidden, and items beyond the child count get no button.
    /// Unlocked must hold at least one flag for every bound button.
    /// </summary>
    private void GenerateAllItems(EquipOptionType equiptype, Transform OptionParent, Equipment_Data[] SOData, int selectionIndex, List<EquipOptionState> unlockstate)
    {
        if (SOData.Length > 0)
        {
            // The group above OptionParent is shown or hidden to match whether this slot has any
            // options.
            if (!OptionParent.parent.gameObject.activeInHierarchy)
            {
                OptionParent.parent.gameObject.SetActive(true);
            }
            // For example, with 3 items and 5 children, children 0 to 2 are set up and children 3
            // and 4 are hidden.
            for (int i = 0; i < OptionParent.childCount; i++)
            {
                if (i < SOData.Length)
                {                    
                    OptionParent.GetChild(i).GetComponent<EquipUIOption_Handler>().SetupEquipUI(selectionIndex == i, unlockstate[DataIndex].Unlocked[i], SOData[i].Name, SOData[i].Price, equiptype, this);
                }
                else
                {
                    OptionParent.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (OptionParent.parent.gameObject.activeInHierarchy)
            {
                OptionParent.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Records index as this slot's selection in CatchedData without checking or charging its
    /// unlock state. It then redraws the slot's buttons, brings up the stat board the slot affects
    /// and, for visible parts, redraws the preview tank. Stats are recomputed at the end for every
    /// slot type.
    /// </summary>
    public void RefreshEquipOptionSelection(Transform optionParent, EquipOptionType equiptype, int index)
    {
        switch (equiptype)
        {
            case EquipOptionType.MainGun:
                CatchedData.MainGunID[DataIndex] = index;
                RefreshEquipOptionItems(optionParent, CatchedData.MainGunID[DataIndex], CatchedData.MainGunState);
                ChangeSelectionTo(BoardSelections.FirePower);
                // RefreshSample with CatchedData and BlurMaterial redraws the model, then the
                // changed part's mesh is replaced by the selected item's MeshData; the ID stored
                // just above is read back as the index.
                TankSample.RefreshSample(CatchedData, BlurMaterial);
                TankSample.RefreshEquipByMaterial(TankSample.MainGun.GetComponent<MeshFilter>(),
                    Maindata.MainGunEquip[CatchedData.MainGunID[DataIndex]].MeshData, CatchedData);
                break;
            case EquipOptionType.BodyFront:
                CatchedData.BodyFrontID[DataIndex] = index;
                RefreshEquipOptionItems(optionParent, CatchedData.BodyFrontID[DataIndex], CatchedData.BodyFrontState);
                ChangeSelectionTo(BoardSelections.Armour);
                TankSample.RefreshSample(CatchedData, BlurMaterial);
                TankSample.RefreshEquipByMaterial(TankSample.BF,
                    Maindata.BFrontEquip[CatchedData.BodyFrontID[DataIndex]].MeshData, CatchedData);
                break;
            case EquipOptionType.BodySide:
                CatchedData.BodySideID[DataIndex] = index;
                RefreshEquipOptionItems(optionParent, CatchedData.BodySideID[DataIndex], CatchedData.BodySideState);
                ChangeSelectionTo(BoardSelections.Armour);
                TankSample.RefreshSample(CatchedData, BlurMaterial);
                TankSample.RefreshEquipByMaterial(TankSample.BS,
                    Maindata.BSideEquip[CatchedData.BodySideID[DataIndex]].MeshData, CatchedData);
                break;
            case EquipOptionType.BodyRear:
                CatchedData.BodyRearID[DataIndex] = index;
                RefreshEquipOptionItems(optionParent, CatchedData.BodyRearID[DataIndex], CatchedData.BodyRearState);
                ChangeSelectionTo(BoardSelections.Armour);
                TankSample.RefreshSample(CatchedData, BlurMaterial);
                TankSample.RefreshEquipByMaterial(TankSample.BR,
                    Maindata.BRearEquip[CatchedData.BodyRearID[DataIndex]].MeshData, CatchedData);
                break;


            case EquipOptionType.TurretFront:
                CatchedData.TurretFrontID[DataIndex] = index;
                RefreshEquipOptionItems(optionParent, CatchedData.TurretFrontID[DataIndex], CatchedData.TurretFrontState);
                ChangeSelectionTo(BoardSelections.Armour);
                TankSample.RefreshSample(CatchedData, BlurMaterial);
                TankSample.RefreshEquipByMaterial(TankSample.TF,
                    Maindata.TFrontEquip[CatchedData.TurretFrontID[DataIndex]].MeshData, CatchedData);
                break;
            case EquipOptionType.TurretSide:
                CatchedData.TurretSideID[DataIndex] = index;
                RefreshEquipOptionItems(optionParent, CatchedData.TurretSideID[DataIndex], CatchedData.TurretSideState);
                ChangeSelectionTo(BoardSelections.Armour);
                TankSample.RefreshSample(CatchedData, BlurMaterial);
                TankSample.RefreshEquipByMaterial(TankSample.TS,
                    Maindata.TSideEquip[CatchedData.TurretSideID[DataIndex]].MeshData, CatchedData);
                break;
            case EquipOptionType.TurretRear:
                CatchedData.TurretRearID[DataIndex] = index;
                RefreshEquipOptionItems(optionParent, CatchedData.TurretRearID[DataIndex], CatchedData.TurretRearState);
                ChangeSelectionTo(BoardSelections.Armour);
                TankSample.RefreshSample(CatchedData, BlurMaterial);
                TankSample.RefreshEquipByMaterial(TankSample.TR,
                    Maindata.TRearEquip[CatchedData.TurretRearID[DataIndex]].MeshData, CatchedData);
                break;
            case EquipOptionType.Smoke:
                CatchedData.SmokeID[DataIndex] = index;
                // Smoke only redraws its buttons: there is no board switch and no model update,
                // and ReCalculateAndRefreshNumber does not count smoke items.
                RefreshEquipOptionItems(optionParent, CatchedData.SmokeID[DataIndex], CatchedData.SmokeState);
                break;


            case EquipOptionType.Engine:
                CatchedData.EngineID[DataIndex] = index;
                // An engine change brings up the maneuver board but leaves the model as it is.
                RefreshEquipOptionItems(optionParent, CatchedData.EngineID[DataIndex], CatchedData.EngineState);
                ChangeSelectionTo(BoardSelections.Maneuver);
                break;
            case EquipOptionType.Wheel:
                CatchedData.WheelID[DataIndex] = index;
                RefreshEquipOptionItems(optionParent, CatchedData.WheelID[DataIndex], CatchedData.WheelState);
                ChangeSelectionTo(BoardSelections.Maneuver);
                TankSample.RefreshSample(CatchedData, BlurMaterial);
                // A wheel change updates all wheel objects together rather than a single mesh.
                TankSample.RefreshAllWheelByMaterial(TankSample.Wheels, CatchedData);
                break;
            case EquipOptionType.Radio:
                CatchedData.RadioID[DataIndex] = index;
                RefreshEquipOptionItems(optionParent, CatchedData.RadioID[DataIndex], CatchedData.RadioState);
                ChangeSelectionTo(BoardSelections.CombatPower);
                break;
            default:
                break;
        }
        ReCalculateAndRefreshNumber();
    }

    /// <summary>
    /// Updates only the selected and unlocked marks on the buttons. Inactive children are skipped,
    /// so the buttons that GenerateAllItems hid never index past the unlock list.
    /// </summary>
    private void RefreshEquipOptionItems(Transform OptionParent, int selectionIndex, List<EquipOptionState> unlockstate)
    {
        for (int i = 0; i < OptionParent.childCount; i++)
        {
            Transform tempobject = OptionParent.GetChild(i);
            if (tempobject.gameObject.activeInHierarchy)
            {
                OptionParent.GetChild(i).GetComponent<EquipUIOption_Handler>().Refresh(selectionIndex == i, unlockstate[DataIndex].Unlocked[i]);
            }
        }
    }

    /// <summary>
    /// Stores the pending purchase and opens the price board, with the focus overlay on the clicked
    /// option; nothing is charged until BuyConfirm.
    /// </summary>
    public void GenerateBuyConfirm(Transform OptionParent, int price, RectTransform CurrentRect, EquipOptionType equiptype, int index)
    {
        tempPrice = price;
        tempOptionParent = OptionParent;
        tempEquipType = equiptype;
        tempIndex = index;
        mainmenumanager.RefreshCoinCollected();
        CheckBoard.SetActive(true);
        CurrentPrice.text = tempPrice.ToString();
        FocusUI.FocusOn(CurrentRect);
    }

    /// <summary>
    /// Closes the board and overlay, then charges tempPrice if the stored coins cover it. 500 coins
    /// and a price of 300 leave 200; a price of 600 would give -100, so only NotEnoughCoin is
    /// shown.
    /// </summary>
    public void BuyConfirm()
    {
        FocusUI.gameObject.SetActive(false);
        CheckBoard.SetActive(false);
        int current = SaveLoadSystem.LoadCoinCollected();
        int result = current - tempPrice;
        if (result >= 0)
        {
            SaveLoadSystem.SaveCoinCollected(result);
            mainmenumanager.RefreshCoinCollected();
            // The unlock is written into the save data loaded here and saved, instead of saving
            // CatchedData. The same DataIndex is used for this data, so the tank's entry must sit
            // at the same position in it. The flag is then copied into CatchedData, and the bought
            // option is selected.
            TankEquipSaveData savedData = SaveLoadSystem.LoadEquip();
            UpdateDataWith(savedData, tempEquipType, tempIndex, true);
            SaveLoadSystem.SaveEquip(savedData);
            UpdateDataWith(CatchedData, tempEquipType, tempIndex, true);
            RefreshEquipOptionSelection(tempOptionParent, tempEquipType, tempIndex);
        }
        else
            NotEnoughCoin.SetActive(true);
    }

    /// <summary>
    /// Closes the board and overlay only; the temp fields are left as they are until the next
    /// GenerateBuyConfirm replaces them.
    /// </summary>
    public void BuyDeny()
    {
        FocusUI.gameObject.SetActive(false);
        CheckBoard.SetActive(false);
    }

    #endregion

    #region ChangeSelection

    /// <summary>
    /// Stat boards that a slot change can bring to the front through ChangeSelectionTo.
    /// </summary>
    private enum BoardSelections
    {
        Armour,
        FirePower,
        Maneuver,
        CombatPower
    }

    private void ChangeSelectionTo(BoardSelections sel)
    {
        switch (sel)
        {
            case BoardSelections.Armour:
                OpenButtonOnly(ArmourBoardButton);
                OpenBoardOnly(ArmourBoard);
                break;
            case BoardSelections.FirePower:
                OpenButtonOnly(FirePowerBoardButton);
                OpenBoardOnly(FirePowerBoard);
                break;
            case BoardSelections.Maneuver:
                OpenButtonOnly(ManeuverBoardButton);
                OpenBoardOnly(ManeuverBoard);
                break;
            case BoardSelections.CombatPower:
                OpenButtonOnly(CombatPowerBoardButton);
                OpenBoardOnly(CombatPowerBoard);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Dims every sibling of the button to 30% alpha, then gives the button itself full alpha;
    /// every sibling needs an Image component.
    /// </summary>
    public void OpenButtonOnly(Transform ButtonObject)
    {
        Transform ButtonCategory = ButtonObject.parent;
        for (int i = 0; i < ButtonCategory.childCount; i++)
        {
            ButtonCategory.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
        }
        ButtonObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }


    /// <summary>
    /// Hides every sibling board, then shows the given one, so only that board is active under the
    /// parent afterwards.
    /// </summary>
    public void OpenBoardOnly(Transform BoardObject)
    {
        Transform BoardCategory = BoardObject.parent;
        for (int i = 0; i < BoardCategory.childCount; i++)
        {
            BoardCategory.GetChild(i).gameObject.SetActive(false);
        }
        BoardObject.gameObject.SetActive(true);
    }

    private void SelectArmourBoard()
    {

    }
    #endregion

    #region Format Text Result
    /// <summary>
    /// Rebuilds every stat from scratch. Armour, weight and hit points start at the tank's base
    /// values, gun, engine and radio stats start at zero, and LoadAndCalculate adds each selected
    /// item's values. Each result is shown against a baseline, which is either the tank's base
    /// value or the slot's first option.
    /// </summary>
    public void ReCalculateAndRefreshNumber()
    {
        bfront = Maindata.Thickness_BodyFront;
        bside = Maindata.Thickness_BodySide;
        brear = Maindata.Thickness_BodyRear;
        tfront = Maindata.Thickness_TurretFront;
        tside = Maindata.Thickness_TurretSide;
        trear = Maindata.Thickness_TurretRear;

        apdam = 0;
        appen = 0;
        hedam = 0;
        hepen = 0;
        herange = 0;
        reload = 0;
        sheelspeed = 0;
        stunduration = 0;

        // Baseline damage per minute of the first gun: a reload of 4 and AP damage of 200 give 60
        // / 4 × 200 = 3000.
        float origin_dpm = ((60.0f / Maindata.MainGunEquip[0].ReloadTime) * Maindata.MainGunEquip[0].AP_Damage);

        //------------------Weight--AccelerationCalculate--------------------
        weight = Maindata.Weight;
        enginepower = 0;
        maxspeed = 0;
        accelerate = 0;
        //---------------------------------------------------------------------

        hitpoint = Maindata.MaxHealth;
        signalrange = 0f;

        // The main gun is loaded without a length check, so the tank needs at least one gun. Smoke
        // items are never loaded and add nothing to the stats.
        LoadAndCalculate(Maindata.MainGunEquip[CatchedData.MainGunID[DataIndex]]);
        if (Maindata.BFrontEquip.Length > 0)
            LoadAndCalculate(Maindata.BFrontEquip[CatchedData.BodyFrontID[DataIndex]]);
        if (Maindata.BSideEquip.Length > 0)
            LoadAndCalculate(Maindata.BSideEquip[CatchedData.BodySideID[DataIndex]]);
        if (Maindata.BRearEquip.Length > 0)
            LoadAndCalculate(Maindata.BRearEquip[CatchedData.BodyRearID[DataIndex]]);
        if (Maindata.TFrontEquip.Length > 0)
            LoadAndCalculate(Maindata.TFrontEquip[CatchedData.TurretFrontID[DataIndex]]);
        if (Maindata.TSideEquip.Length > 0)
            LoadAndCalculate(Maindata.TSideEquip[CatchedData.TurretSideID[DataIndex]]);
        if (Maindata.TRearEquip.Length > 0)
            LoadAndCalculate(Maindata.TRearEquip[CatchedData.TurretRearID[DataIndex]]);
        if (Maindata.EngineEquip.Length > 0)
            LoadAndCalculate(Maindata.EngineEquip[CatchedData.EngineID[DataIndex]]);
        if (Maindata.WheelEquip.Length > 0)
            LoadAndCalculate(Maindata.WheelEquip[CatchedData.WheelID[DataIndex]]);
        if (Maindata.RadioEquip.Length > 0)
            LoadAndCalculate(Maindata.RadioEquip[CatchedData.RadioID[DataIndex]]);

        FormatTextWith(BFront_TEXT, Maindata.Thickness_BodyFront, bfront);
        FormatTextWith(BSide_TEXT, Maindata.Thickness_BodySide, bside);
        FormatTextWith(BRear_TEXT, Maindata.Thickness_BodyRear, brear);
        FormatTextWith(TFront_TEXT, Maindata.Thickness_TurretFront, tfront);
        FormatTextWith(TSide_TEXT, Maindata.Thickness_TurretSide, tside);
        FormatTextWith(TRear_TEXT, Maindata.Thickness_TurretRear, trear);
        // Gun stats are compared with gun option 0, so selecting option 0 shows no change.
        FormatTextWith(APDam_TEXT, Maindata.MainGunEquip[0].AP_Damage, apdam);
        FormatTextWith(APPen_TEXT, Maindata.MainGunEquip[0].AP_Pen, appen);
        FormatTextWith(HEDam_TEXT, Maindata.MainGunEquip[0].HE_Damage, hedam);
        FormatTextWith(HEPen_TEXT, Maindata.MainGunEquip[0].HE_Pen, hepen);
        FormatTextWith(HERange_TEXT, Maindata.MainGunEquip[0].HE_Range, herange);
        FormatTextWith(SheelSpeed_TEXT, Maindata.MainGunEquip[0].SheelSpeed, sheelspeed);
        FormatTextWith(StunDuration_TEXT, Maindata.MainGunEquip[0].Stun_Duration, stunduration);
        // Reload and weight pass false because a lower value counts as the better change.
        FormatTextWith(Reload_TEXT, Maindata.MainGunEquip[0].ReloadTime, reload, false);
        // The weight baseline is the base weight plus engine option 0's weight, while the current
        // value adds the weight of every loaded item. The [0] lookups here and below need engine
        // and radio lists with at least one entry, even though their loading above is guarded.
        FormatTextWith(Weight_TEXT, Maindata.Weight + Maindata.EngineEquip[0].Weight, weight, false);
        FormatTextWith(EnginePower_TEXT, Maindata.EngineEquip[0].EnginePower, enginepower);
        FormatTextWith(MaxSpeed_TEXT, Maindata.EngineEquip[0].MaxSpeed, maxspeed);
        FormatTextWith(Accelerate_TEXT, Maindata.EngineEquip[0].Accelerate, accelerate);
        FormatTextWith(HitPoint_TEXT, Maindata.MaxHealth, hitpoint);
        FormatTextWith(SignalRange_TEXT, Maindata.RadioEquip[0].SignalRange, signalrange);
        FormatTextWith(DPM_TEXT, origin_dpm, dpm);
    }

    /// <summary>
    /// Adds every field of data to the running totals, whatever slot the item comes from, so an
    /// armour item can also change weight or hit points. dpm is recomputed from the running reload
    /// and AP damage after each item, so its final value reflects all loaded items. If reload is
    /// still 0, the float division gives infinity instead of throwing.
    /// </summary>
    private void LoadAndCalculate(Equipment_Data data)
    {
        bfront += data.B_Front_Add;
        bside += data.B_Side_Add;
        brear += data.B_Rear_Add;
        tfront += data.T_Front_Add;
        tside += data.T_Side_Add;
        trear += data.T_Rear_Add;
        apdam += data.AP_Damage;
        appen += data.AP_Pen;
        hedam += data.HE_Damage;
        hepen += data.HE_Pen;
        herange += data.HE_Range;
        reload += data.ReloadTime;
        sheelspeed += data.SheelSpeed;
        stunduration += data.Stun_Duration;
        weight += data.Weight;
        enginepower += data.EnginePower;
        maxspeed += data.MaxSpeed;
        accelerate += data.Accelerate;
        hitpoint += data.HitPoint_Add;
        signalrange += data.SignalRange;
        dpm = ((60.0f / reload) * apdam);
    }

    /// <summary>
    /// Overload for stats where a higher value is better.
    /// </summary>
    private void FormatTextWith(Text UIText, float Origin, float Current)
    {
        FormatTextWith(UIText, Origin, Current, true);
    }

    private void FormatTextWith(Text UIText, float Origin, float Current, bool GreenIsIncrease)
    {
        // Percentage change rounded to one decimal, with Math.Round sending midpoints to the even
        // digit. An origin of 200 and a current of 230 give 15; an origin of 4 and a current of
        // 3.5 give -12.5. An Origin of 0 makes the division infinite or NaN rather than throwing.
        double percent = Math.Round((((Current - Origin) * 100) / Origin), 1);
        if (Current > Origin)
        {
            if (GreenIsIncrease)
                UIText.color = IncreaseColor;
            else
                UIText.color = DecreaseColor;
            // A rise needs an explicit plus sign. A negative percentage already carries its minus,
            // so the next branch adds no sign.
            UIText.text = string.Format("{0} (+{1}%)", Current, percent);
        }
        else if (Current < Origin)
        {
            if (GreenIsIncrease)
                UIText.color = DecreaseColor;
            else
                UIText.color = IncreaseColor;
            UIText.text = string.Format("{0} ({1}%)", Current, percent);
        }
        else
        {
            // Equal values show just the number, with no percentage.
            UIText.color = NoChangeColor;
            UIText.text = Current.ToString();
        }
    }
    #endregion

}
