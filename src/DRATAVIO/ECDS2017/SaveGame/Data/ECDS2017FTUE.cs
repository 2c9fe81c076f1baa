/*
 * First-time-user tutorial flags for the save game. Each tutorial step is an ECDS2017FTUEAction,
 * but only its trigger count is persisted. A private int property tagged with Data exposes
 * NumberOfTimesTriggered for saving, and on load it rebuilds the action from that count plus two
 * fixed constructor arguments chosen per step. UpgradeData_01 seeds two of these counts from the
 * number of collected boxes.
 */
namespace DRATAVIO.ECDS2017.SaveGame.Data
{
  using GameLibrary.Core.App;
  using GameLibrary.Core.Data;
  using GameLibrary.Core.Data.Attributes;
  using GameLibrary.Core.SaveGame.Data;
  using GameLibrary.Core.Utils;

  [DataClass("Extreme 2017 FTUE Data", 1u, 0u)]
  public sealed class ECDS2017FTUE : DataContainer
  {
    /// <summary>
    /// The getter hands the action's trigger count to the save system, and the setter replaces the
    /// whole action object rather than updating it.
    /// </summary>
    [Data("Need to Show C03 Upgrade Panel")]
    private int m_helper_Need2Show_C03_Upgrade_Panel
    { get { return this.Need2Show_C03_Upgrade_Panel.NumberOfTimesTriggered; } set { this.Need2Show_C03_Upgrade_Panel = new ECDS2017FTUEAction(1, -1, value); } }
    
    [Data("Need to show B01 Rewards Panel")]
    private int m_helper_Need2Show_B01_Rewards_Panel
    { get { return this.Need2Show_B01_Rewards_Panel.NumberOfTimesTriggered; } set { this.Need2Show_B01_Rewards_Panel = new ECDS2017FTUEAction(1, -1, value); } }

    /// <summary>
    /// Same pattern as the other helpers, but with 5 instead of -1 as the second constructor
    /// argument.
    /// </summary>
    [Data("Need to show B01 Queue Open of Box Arrow")]
    private int m_helper_Need2Show_B01_QueueOpenOfBox_Arrow
    { get { return this.Need2Show_B01_QueueOpenOfBox_Arrow.NumberOfTimesTriggered; } set { this.Need2Show_B01_QueueOpenOfBox_Arrow = new ECDS2017FTUEAction(1, 5, value); } }
    
    [Data("Need to show C02 Can Purchase Second Car Scroll Arrow")]
    private int m_helper_Need2Show_B02_CanPurchaseSecondCar_ScrollArrow
    { get { return this.Need2Show_B02_CanPurchaseSecondCar_ScrollArrow.NumberOfTimesTriggered; } set { this.Need2Show_B02_CanPurchaseSecondCar_ScrollArrow = new ECDS2017FTUEAction(1, -1, value); } }

    [Data("Need to show C02 Can Purchase Second Car Purchase With Blueprint Allow")]
    private int m_helper_Need2Show_B02_CanPurchaseSecondCar_BlueprintArrow
    { get { return this.Need2Show_B02_CanPurchaseSecondCar_BlueprintArrow.NumberOfTimesTriggered; } set { this.Need2Show_B02_CanPurchaseSecondCar_BlueprintArrow = new ECDS2017FTUEAction(1, -1, value); } }

    /// <summary>
    /// The three upgrade-arrow steps share the arguments (1, -1) and differ only in which action
    /// they rebuild.
    /// </summary>
    [Data("Need to show C03 Upgrade Panel Speed Arrow")]
    private int m_helper_Need2Show_C03_ShouldUpgradeCar_SpeedArrow
    { get { return this.Need2Show_C03_ShouldUpgradeCar_SpeedArrow.NumberOfTimesTriggered; } set { this.Need2Show_C03_ShouldUpgradeCar_SpeedArrow = new ECDS2017FTUEAction(1, -1, value); } }

    [Data("Need to show C03 Upgrade Panel Brake Arrow")]
    private int m_helper_Need2Show_C03_ShouldUpgradeCar_BrakeArrow
    { get { return this.Need2Show_C03_ShouldUpgradeCar_BrakeArrow.NumberOfTimesTriggered; } set { this.Need2Show_C03_ShouldUpgradeCar_BrakeArrow = new ECDS2017FTUEAction(1, -1, value); } }

    [Data("Need to show C03 Upgrade Panel Control Arrow")]
    private int m_helper_Need2Show_C03_ShouldUpgradeCar_ControlArrow
    { get { return this.Need2Show_C03_ShouldUpgradeCar_ControlArrow.NumberOfTimesTriggered; } set { this.Need2Show_C03_ShouldUpgradeCar_ControlArrow = new ECDS2017FTUEAction(1, -1, value); } }

    /// <summary>
    /// Built with 5 as its second argument, like the box-queue arrow step.
    /// </summary>
    [Data("Need to show Welcome to Action Phase PopUp")]
    private int m_helper_Need2Show_C06_Welcome_PopUp
    { get { return this.Need2Show_C06_Welcome_PopUp.NumberOfTimesTriggered; } set { this.Need2Show_C06_Welcome_PopUp = new ECDS2017FTUEAction(1, 5, value); } }

    [Data("Need to show Action Phase Reward arrow")]
    private int m_helper_Need2Show_C06_RewardArrow
    { get { return this.Need2Show_C06_RewardArrow.NumberOfTimesTriggered; } set { this.Need2Show_C06_RewardArrow = new ECDS2017FTUEAction(1, 10, value); } }

    [Data("Need to show Can Purchase Second Car")]
    private int m_helper_Need2Show_C06_CanPurchaseSecondCar_Panel
    { get { return this.Need2Show_C06_CanPurchaseSecondCar_Panel.NumberOfTimesTriggered; } set { this.Need2Show_C06_CanPurchaseSecondCar_Panel = new ECDS2017FTUEAction(1, 10, value); } }

    /// <summary>
    /// The only step built with 3 as its first argument; its second argument is 10.
    /// </summary>
    [Data("Need to show Can Open Box Toast")]
    private int m_helper_Need2Show_C06_CanOpenBoxToast
    { get { return this.Need2Show_C06_CanOpenBoxToast.NumberOfTimesTriggered; } set { this.Need2Show_C06_CanOpenBoxToast = new ECDS2017FTUEAction(3, 10, value); } }

    /// <summary>
    /// The public action objects carry no Data attribute themselves; their saved form is the helper
    /// count above.
    /// </summary>
    public ECDS2017FTUEAction Need2Show_C03_Upgrade_Panel;

    public ECDS2017FTUEAction Need2Show_B01_Rewards_Panel;

    public ECDS2017FTUEAction Need2Show_B01_QueueOpenOfBox_Arrow;

    public ECDS2017FTUEAction Need2Show_B02_CanPurchaseSecondCar_ScrollArrow;

    public ECDS2017FTUEAction Need2Show_B02_CanPurchaseSecondCar_BlueprintArrow;

    public ECDS2017FTUEAction Need2Show_C03_ShouldUpgradeCar_SpeedArrow;

    public ECDS2017FTUEAction Need2Show_C03_ShouldUpgradeCar_BrakeArrow;

    public ECDS2017FTUEAction Need2Show_C03_ShouldUpgradeCar_ControlArrow;

    public ECDS2017FTUEAction Need2Show_C06_Welcome_PopUp;

    public ECDS2017FTUEAction Need2Show_C06_RewardArrow;

    public ECDS2017FTUEAction Need2Show_C06_CanPurchaseSecondCar_Panel;

    public ECDS2017FTUEAction Need2Show_C06_CanOpenBoxToast;

    /// <summary>
    /// Chained assignment: both helper setters run with the same count, so both actions are
    /// rebuilt, e.g. 4 collected boxes give each of them a trigger count of 4 with its usual fixed
    /// arguments.
    /// </summary>
    internal void UpgradeData_01(int _numberOfCollectedBoxes)
    {
      this.m_helper_Need2Show_B01_Rewards_Panel =
      this.m_helper_Need2Show_C03_Upgrade_Panel = _numberOfCollectedBoxes;
    }

  }
}
