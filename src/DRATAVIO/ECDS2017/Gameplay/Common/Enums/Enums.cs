namespace DRATAVIO.ECDS2017.Gameplay.Common.Enums
{
    /// The cars of the game; their names give the translation ids ("STR_" + name) and the blueprint currencies.
    public enum CarType
    {
        INVALID = 0,
        SC01_MAXI5,
        SC02_SUPERLIGHT,
        SC03_GALLOPGT,
        SC04_SUPERWASP,
        SC05_SUPERTURISMO,
        SC06_REBEL,
        SC07_FORZONGTX,
        SC08_HYPERSPORT,
        SUV01_ARENA,
        SUV02_CONQUEROR,
        SUV03_SAURUS,
        SUV04_BOXER
    }

    public enum CarClassType
    {
        INVALID = 0,
        LIGHTWEIGHT,
        CLASSIC,
        SPORT,
        ELECTRIC,
        HYPERCAR,
        OFFROAD,
        ALL
    }

    /// The paints; a car's owned colours are kept in this order, from 1.
    public enum CarColorType
    {
        INVALID = 0,
        WHITE,
        BLACK,
        RED,
        BLUE,
        YELLOW,
        GREEN
    }

    /// The upgradable stats, from 1 (callers index by type - 1).
    public enum UpgradeType
    {
        NONE = 0,
        INVALID = NONE,
        POWER = 1,
        BRAKE = 2,
        HANDLING = 3
    }

    /// The requisites of an upgrade; the stat levels needed come last, from 7 (callers index by type - 7).
    public enum CarUpgradeParameterType
    {
        INVALID = 0,
        SOFT_CURRENCY = 1,
        HARD_CURRENCY = 2,
        BLUEPRINT = 3,
        NEED_POWER_UPGRADE_POINT = 4,
        NEED_BRAKE_UPGRADE_POINT = 5,
        NEED_CONTROL_UPGRADE_POINT = 6,
        NEEDED_POWER_LEVEL_AT = 7,
        NEEDED_BRAKE_LEVEL_AT = 8,
        NEEDED_CONTROL_LEVEL_AT = 9
    }

    /// What a reward gives; the upgrade points are at 2 + UpgradeType, and any other value is a car's blueprint
    /// (the tweaks map it to its car).
    public enum ItemType
    {
        INVALID = 0,
        SOFT_CURRENCY = 1,
        HARD_CURRENCY = 2,
        UPGRADE_POWER = 2 + (int)UpgradeType.POWER,
        UPGRADE_BRAKE = 2 + (int)UpgradeType.BRAKE,
        UPGRADE_CONTROL = 2 + (int)UpgradeType.HANDLING
    }

    public enum PriceType
    {
        INVALID = 0,
        SOFT_CURRENCY = 1,
        SOFT = SOFT_CURRENCY,
        HARD_CURRENCY = 2,
        HARD = HARD_CURRENCY
    }

    public enum ZoneType
    {
        INVALID = 0,
        CITY,
        OFFROAD,
        AIRPORT
    }

    /// How a reward box looks.
    public enum VisualType
    {
        INVALID = 0,
        ORANGE_BOX,
        BLUE_BOX,
        GREEN_BOX,
        PURPLE_BOX,
        COPPER_BOX
    }

    /// The kinds of reward box found in free roam.
    public enum BoxFreeRoamType
    {
        INVALID = 0,
        COMMON,
        RARE,
        EPIC,
        LEGENDARY
    }

    /// The clusters of spawn points of reward boxes.
    public enum ClusterType
    {
        INVALID = 0,
        FirstTutorial,
        City,
        Offroad,
        Airport
    }

    /// The groups of spawn points inside a cluster.
    public enum GroupType
    {
        INVALID = 0,
        G01,
        G02,
        G03
    }

    public enum PackHardCurrencyType
    {
        INVALID = 0,
        PACK_1,
        PACK_2,
        PACK_3,
        PACK_4,
        VIDEO
    }

    public enum PackSoftCurrencyType
    {
        INVALID = 0,
        PACK_1,
        PACK_2,
        PACK_3,
        PACK_4,
        VIDEO
    }

    /// How a challenge tier's reward ended, for analytics.
    public enum ChallengeRewardResultType
    {
        INVALID = 0,
        OBTAINED_UNLOCKED,
        NOT_OBTAINED_UNLOCKED,
        NOT_OBTAINED_WAS_UNLOCKED
    }
}
