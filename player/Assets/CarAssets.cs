/*
 * Builds the garage's data assets from three tables: paints, spawn zones, and cars with their
 * stock paint. Colors, Classes, SpawnLocations and Available go through Shared, which keys each
 * list by its type's name under Garage/, so later calls get the list registered by the first. Cars
 * looks up every car's stock materials in the shared paint list. It builds two prefabs per car
 * through CarPrefab, and DrivingAssets.ActionCar finishes the driving one.
 */
using System;
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using UnityEngine;

namespace ECDS2017.Player
{
    /// The garage's data assets: paints (with the item that buys each), car classes, spawn locations and the cars,
    /// with blank sprites and prefabs. Each list asset is made once per run (kept under Resources), so the scenes
    /// share its entries as in Unity.
    public static class CarAssets
    {
        // paint, colour (the order of CarColorType)
        static readonly (CarColorType Id, Color Color)[] s_paints =
        {
            (CarColorType.WHITE, new Color(1f, 1f, 1f, 1f)), (CarColorType.BLACK, new Color(0f, 0f, 0f, 1f)),
            (CarColorType.RED, new Color(1f, 0f, 0f, 1f)), (CarColorType.BLUE, new Color(0f, 0f, 1f, 1f)),
            (CarColorType.YELLOW, new Color(1f, 1f, 0f, 1f)), (CarColorType.GREEN, new Color(0f, 1f, 0f, 1f)),
        };

        // zone, translation ids of its name and description
        static readonly (ZoneType Zone, string Name, string Description)[] s_locations =
        {
            (ZoneType.CITY, "STR_ZONE_CITY", "STR_ZONE_CITY_DESCRIPTION"),
            (ZoneType.OFFROAD, "STR_ZONE_OFFROAD", "STR_ZONE_OFFROAD_DESCRIPTION"),
            (ZoneType.AIRPORT, "STR_ZONE_AIRPORT", "STR_ZONE_AIRPORT_DESCRIPTION"),
        };

        // car, stock paint
        static readonly (CarType Car, CarColorType Stock)[] s_cars =
        {
            (CarType.SC01_MAXI5, CarColorType.WHITE), (CarType.SC02_SUPERLIGHT, CarColorType.YELLOW),
            (CarType.SC03_GALLOPGT, CarColorType.RED), (CarType.SC04_SUPERWASP, CarColorType.YELLOW),
            (CarType.SC05_SUPERTURISMO, CarColorType.BLUE), (CarType.SC06_REBEL, CarColorType.BLACK),
            (CarType.SC07_FORZONGTX, CarColorType.RED), (CarType.SC08_HYPERSPORT, CarColorType.BLACK),
            (CarType.SUV01_ARENA, CarColorType.GREEN), (CarType.SUV02_CONQUEROR, CarColorType.WHITE),
            (CarType.SUV03_SAURUS, CarColorType.GREEN), (CarType.SUV04_BOXER, CarColorType.BLUE),
        };

        /// <summary>
        /// _build runs only when Load gives null; its result is registered under the same path and
        /// returned. The path comes from the type alone, e.g. AvailableCarColors gives
        /// Garage/AvailableCarColors, so there is one list asset per type.
        /// </summary>
        static T Shared<T>(Func<T> _build) where T : ScriptableObject
        {
            string path = "Garage/" + typeof(T).Name;
            T asset = Resources.Load<T>(path);
            if (asset == null)
            {
                Resources.Register(path, asset = _build());
            }
            return asset;
        }

        public static AvailableCarColors Colors()
        {
            // Each paint gets two named materials and its own purchase item. The item's name and
            // product name are the lower-cased id after paint., e.g. RED gives paint.red.
            return Shared(() => AddonAssets.Create<AvailableCarColors>(a => a.Colors = s_paints.Select(p => AddonAssets.Create<CarColor>(c =>
            {
                c.name = p.Id.ToString();
                c.Id = p.Id;
                c.Color = p.Color;
                c.MaterialGarage = new Material { name = p.Id + " Garage" };
                c.MaterialActionPhase = new Material { name = p.Id + " Action" };
                c.PurchaseItem = AddonAssets.Create<TweakableCarPaintInAppPurchaseItem>(i => { i.name = i.ProductName = "paint." + p.Id.ToString().ToLower(); i.Color = p.Id; });
            })).ToArray()));
        }

        public static AvailableCarClasses Classes()
        {
            // CarClassType.ALL is listed as a class entry of its own, after the six specific
            // classes.
            return Shared(() => AddonAssets.Create<AvailableCarClasses>(a => a.CarClasses = new[]
            {
                CarClassType.LIGHTWEIGHT, CarClassType.CLASSIC, CarClassType.SPORT, CarClassType.ELECTRIC,
                CarClassType.HYPERCAR, CarClassType.OFFROAD, CarClassType.ALL
            }.Select(t => AddonAssets.Create<CarClass>(c =>
            {
                c.name = t.ToString();
                c.CarClassType = t;
                c.CarClassSprite = new Sprite { name = t.ToString() };
            })).ToArray()));
        }

        public static AvailableSpawnLocations SpawnLocations()
        {
            // One entry per row of s_locations, in table order, with the translation ids copied as
            // they stand and blank sprites named by zone.
            return Shared(() => AddonAssets.Create<AvailableSpawnLocations>(a => a.Locations = s_locations.Select(l => AddonAssets.Create<SpawnLocation>(s =>
            {
                s.name = l.Zone.ToString();
                s.ZoneId = l.Zone;
                s.LocationTranslationID = l.Name;
                s.LocationDescriptionTranslationID = l.Description;
                s.LocationSprite = new Sprite { name = l.Zone.ToString() };
                s.IconSprite = new Sprite { name = l.Zone + " Icon" };
            })).ToArray()));
        }

        /// The AvailableCars asset of the garage and the user loader.
        public static AvailableCars Available()
        {
            // Cars() runs only when no AvailableCars is registered yet; later calls return that
            // first array and its prefabs.
            return Shared(() => AddonAssets.Create<AvailableCars>(a => a.Cars = Cars()));
        }

        /// The entries of AvailableCars: each car with its stock paint, and garage and driving prefabs whose body
        /// wears that paint.
        public static CarInfo[] Cars()
        {
            // The shared paint list is looked up once for all cars, and each car's two materials
            // come from it by stock paint.
            AvailableCarColors colors = Colors();
            // Unlike Available, a direct call to Cars builds new CarInfo assets and new prefabs
            // every time.
            return s_cars.Select(c => AddonAssets.Create<CarInfo>(i =>
            {
                i.name = c.Car.ToString();
                i.CarType = c.Car;
                i.StockColor = c.Stock;
                i.CarSprite = new Sprite { name = c.Car.ToString() };
                // The garage prefab takes the material from the one-argument lookup and the
                // driving prefab the one from the lookup with false. Their names differ by the
                // Garage suffix, e.g. SC01_MAXI5 Garage and SC01_MAXI5.
                i.GarageCarPrefab = CarPrefab(c.Car + " Garage", colors.GetMaterial4CarColor(c.Stock), true);
                i.ActionCarPrefab = CarPrefab(c.Car.ToString(), colors.GetMaterial4CarColor(c.Stock, false), false);
            })).ToArray();
        }

        // the garage's car has the CarStatus that repaints its body
        static GameObject CarPrefab(string _name, Material _paint, bool _garage)
        {
            return EngineLoop.Asset(() =>
            {
                GameObject car = new GameObject(_name);
                GameObject body = new GameObject("Body");
                body.transform.SetParent(car.transform, false);
                // Assigning sharedMaterial points the renderer at the given material asset without
                // making an instance of it.
                body.AddComponent<MeshRenderer>().sharedMaterial = _paint;
                // Both kinds carry the painted Body child. The garage branch adds CarStatus aimed
                // at that renderer, and the other branch hands the root to ActionCar for physics
                // and effects.
                if (_garage)
                {
                    car.AddComponent<CarStatus>().Body = new Renderer[] { body.GetComponent<MeshRenderer>() };
                }
                else
                {
                    DrivingAssets.ActionCar(car);
                }
                return car;
            });
        }
    }
}
