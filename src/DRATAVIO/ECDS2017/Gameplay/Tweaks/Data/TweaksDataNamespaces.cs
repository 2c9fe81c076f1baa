// Unity's compiler found these sub-namespaces through `using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data;`
// (M200: CarUnlock.CarUnlockRequirement; M210 and its configuration: CarUpgrade.UpgradeLevel, CarUpgrade.Requirement).
global using CarUnlock = DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUnlock;
global using CarUpgrade = DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
