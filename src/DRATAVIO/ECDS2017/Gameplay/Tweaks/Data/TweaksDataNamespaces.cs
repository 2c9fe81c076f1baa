// M200 (CarUnlock.CarUnlockRequirement), M210 and its configuration (CarUpgrade.UpgradeLevel, CarUpgrade.Requirement)
// name these two sub-namespaces of DRATAVIO.ECDS2017.Gameplay.Tweaks.Data by their last part; the aliases let them.
global using CarUnlock = DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUnlock;
global using CarUpgrade = DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
