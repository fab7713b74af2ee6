/*
 * Builds the Menu scene in code. InitWorld comes first and receives the world prefab plus three
 * roots on one canvas: the main menu, the top coin panel and the shop. The top panel and the shop
 * are left inactive, so the main menu is the only root showing at first. Inside the shop, the
 * skills shop opens the skins and items shops by hiding itself, and their back buttons reverse
 * that; the level select sits beside them. World puts the persistent managers on one prefab root,
 * and the helpers at the end add text styles and numbered rows of images.
 */
using System.Collections.Generic;
using BraroLia;
using BraroLia.LanridorShop;
using BraroLia.LanridorShop.SkillsShop;
using BraroLia.LANRIDORShop.ItemsShop;
using BraroLia.LANRIDORShop.SkillsShop;
using BraroLia.LANRIDORShop.SkinsShop;
using BraroLia.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The Menu scene: InitWorld with the world prefab of persistent managers, the main menu, the top
    /// panel with the coins, and the shop (skills, skins, items, level select).
    /// </summary>
    public static class MenuScene
    {
        public static void Build()
        {
            // First, so that its Awake makes the managers before the other components wake.
            InitWorld init = Obj("InitWorld").AddComponent<InitWorld>();
            init.world = World();
            // Every UI root below hangs from this one canvas transform.
            Transform canvas = Ui("Canvas").transform;

            init.mainMenu = Ui("MainMenu", canvas);
            // showTopPanel is set on the menu view, while the top panel itself is built hidden
            // below.
            init.mainMenu.AddComponent<MainMenuView>().showTopPanel = true;
            Transform main = Ui("PanelMain", init.mainMenu.transform).transform;
            Styled(Txt("Title", main, "SUBMARINES"), TextStyleType.Header);
            // Play calls InitWorld.ShowShop, so levels are started from the shop's level buttons
            // rather than from here; the label is a styled Text child of the button.
            Styled(Txt("PlayLabel", Btn("Play", main, init.ShowShop).transform, "PLAY"), TextStyleType.Button);
            DailyReward daily = Ui("DailyReward", main).AddComponent<DailyReward>();
            // The seven day images use sprites reward_day1 to reward_day7, and the today image
            // gets none.
            daily.dayImages = new Image[7];
            for (int i = 0; i < 7; i++) daily.dayImages[i] = Img("Day" + (i + 1), daily.transform, "reward_day" + (i + 1));
            daily.todayImage = Img("Today", daily.transform);

            init.panelTop = Ui("PanelTop", canvas);
            Img("Coin", init.panelTop.transform, "coin");
            // The coin text uses the key %MONEY%, the same name as the variable World defaults to
            // 2000.
            Styled(Loc("Money", init.panelTop.transform, "%MONEY%").GetComponent<Text>(), TextStyleType.Normal);
            init.panelTop.SetActive(false);

            init.shop = Ui("Shop", canvas);
            // FlurryShop sits on the shop root beside its four sections.
            init.shop.AddComponent<FlurryShop>();
            // The skills shop object is passed on so that the skins and items shops can hide and
            // show it.
            GameObject skills = SkillsShop(init.shop.transform);
            SkinsShop(init.shop.transform, skills);
            ItemsShop(init.shop.transform, skills);
            Levels(init.shop.transform);
            init.shop.SetActive(false);
        }

        /// <summary>The managers that InitWorld instantiates, on one root object, in waking order.</summary>
        static GameObject World()
        {
            GameObject w = EngineHost.MakePrefab("World");
            w.AddComponent<LanridorEventManager>();
            // The defaults are 2000 money, character 0 and %MAIN_IS_SHOW% 0.
            w.AddComponent<LANRIDORVariables>().defaultVariables = new List<CustomVariables>
            {
                new CustomVariables { name = "%MONEY%", value = 2000 },
                new CustomVariables { name = "%CURRENT_CHARACTER%", value = 0 },
                new CustomVariables { name = "%MAIN_IS_SHOW%", value = 0 },
            };
            w.AddComponent<LANRIDORLocalization>();
            w.AddComponent<LanridorShopBalance>();
            SoundMng sound = w.AddComponent<SoundMng>();
            sound.audioSource = w.AddComponent<AudioSource>();
            sound.pressKey = Clip("press_key");
            sound.win = Clip("win");
            sound.loss = Clip("loss");
            sound.buy = Clip("buy");
            // Twelve skill names, split on spaces, become twelve icons in the same order,
            // icon_structure first and icon_torpedotube last.
            string[] skills = "structure repair airtank speed acceleration diving maxdepth sonarrange ammo reload torpedodamage torpedotube".Split(' ');
            w.AddComponent<LanridorSkillsIcons>().icons = System.Array.ConvertAll(skills, s => Art("icon_" + s));
            // Header keeps both shadow and outline offsets, Normal drops the outline, and Button
            // drops the shadow.
            w.AddComponent<TextStylesBase>().styles = new[]
            {
                new Style { type = TextStyleType.Header, textColor = Color.white, textSize = 48, shadowOffset = new Vector2(3, -3), outlineOffset = new Vector2(2, -2) },
                new Style { type = TextStyleType.Normal, textColor = Color.white, textSize = 28, shadowOffset = new Vector2(1, -1), useOutline = false },
                new Style { type = TextStyleType.Button, textColor = Color.yellow, textSize = 36, outlineOffset = new Vector2(2, -2), useShadow = false },
            };
            w.AddComponent<LANRIDORFlurry>();
            return w;
        }

        /// <summary>The skills shop: a page per submarine, its skill slots, paging, the skill offsets and the upgrade bar.</summary>
        static GameObject SkillsShop(Transform parent)
        {
            LanridorSkillsShop ss = Ui("SkillsShop", parent).AddComponent<LanridorSkillsShop>();
            Styled(Txt("SkillsTitle", ss.transform, "UPGRADES"), TextStyleType.Header);
            // Four submarine pages, each with four skin sprites named sub1_skin1 to sub4_skin4,
            // the same names the skins shop images use.
            ss.characterSlots = new LanridorCharacterSlot[4];
            for (int i = 0; i < 4; i++)
            {
                string n = (i + 1).ToString();
                LanridorCharacterSlot c = ss.characterSlots[i] = Ui("Sub" + n, ss.transform).AddComponent<LanridorCharacterSlot>();
                c.titleText = Loc("SubName" + n, c.transform);
                // Each submarine page has a buy button, with the cost text as its child.
                c.buttonBuyItem = Btn("BuySub" + n, c.transform, c.BuyCharacter).gameObject;
                c.costText = Loc("SubCost" + n, c.buttonBuyItem.transform);
                c.image = Img("SubImage" + n, c.transform);
                c.skins = new Sprite[4];
                for (int s = 0; s < 4; s++) c.skins[s] = Art("sub" + n + "_skin" + (s + 1));
            }
            // These three level sprites are shared by all four skill slots.
            Sprite active = Art("level_active"), available = Art("level_available"), disabled = Art("level_disabled");
            ss.skillSlots = new LanridorSkillSlot[4];
            for (int i = 0; i < 4; i++)
            {
                string n = (i + 1).ToString();
                LanridorSkillSlot s = ss.skillSlots[i] = Ui("Skill" + n, ss.transform).AddComponent<LanridorSkillSlot>();
                s.activeLevel = active;
                s.availableLevel = available;
                s.disabledLevel = disabled;
                s.skillIcon = Img("SkillIcon" + n, s.transform);
                // Each skill gets ten level indicators without sprites; the slot's level sprites
                // are the three above.
                s.levelIndicators = Images("Skill" + n + "Level", s.transform, 10, null);
                s.descriptionText = Loc("SkillName" + n, s.transform);
                s.costObject = Ui("SkillPrice" + n, s.transform);
                s.costText = Loc("SkillCost" + n, s.costObject.transform);
                s.buyButton = Btn("Upgrade" + n, s.transform, s.Upgrade).gameObject;
            }
            ss.buttonPrev = Btn("SkillsPrev", ss.transform, ss.PrevPage).gameObject;
            ss.buttonNext = Btn("SkillsNext", ss.transform, ss.NextPage).gameObject;
            // Three offsets 4 apart, over four slots, cover twelve positions, one per skill icon.
            // As a foreach variable, each offset is captured afresh by its own lambda.
            foreach (int offset in new[] { 0, 4, 8 })
                Btn("SkillOffset" + offset, ss.transform, () => ss.BTN_SetSkillOffset(offset));

            BarUpgrade bar = Ui("BarUpgrade", ss.transform).AddComponent<BarUpgrade>();
            // BarUpgrade's icons and ten segments are private fields set by name, and all segments
            // start with segment_off.
            Set(bar, "iconSegmentOn", Art("segment_on"));
            Set(bar, "iconSegmentOff", Art("segment_off"));
            Set(bar, "upgradeI", Images("Segment", bar.transform, 10, "segment_off"));
            // BarButton gets a Button with no listener.
            Img("BarButton", bar.transform, "bar_button").gameObject.AddComponent<Button>();
            return ss.gameObject;
        }

        /// <summary>The skins shop: one LanridorSkinsShop per submarine, opened from the skills shop.</summary>
        static void SkinsShop(Transform parent, GameObject skills)
        {
            GameObject skinsGo = Ui("SkinsShop", parent);
            LanridorSkinCharacterSelect select = skinsGo.AddComponent<LanridorSkinCharacterSelect>();
            select.shops = new LanridorSkinsShop[4];
            for (int c = 0; c < 4; c++)
            {
                // One skins shop per submarine, each with four slots.
                LanridorSkinsShop k = select.shops[c] = Ui("Skins" + (c + 1), skinsGo.transform).AddComponent<LanridorSkinsShop>();
                k.skins = new LanridorSkinSlot[4];
                for (int s = 0; s < 4; s++)
                {
                    LanridorSkinSlot slot = k.skins[s] = Img("Skin" + (c + 1) + "_" + (s + 1), k.transform, "sub" + (c + 1) + "_skin" + (s + 1)).gameObject.AddComponent<LanridorSkinSlot>();
                    slot.titleText = Loc("SkinName", slot.transform);
                    // A slot's buy button calls its shop's Buy, not a method on the slot.
                    slot.buttonBuyItem = Btn("SkinBuy", slot.transform, k.Buy).gameObject;
                    slot.costText = Loc("SkinCost", slot.buttonBuyItem.transform);
                }
                k.buttonPrev = Btn("SkinPrev", k.transform, k.PrevPage).gameObject;
                k.buttonNext = Btn("SkinNext", k.transform, k.NextPage).gameObject;
            }
            // Back hides the skins shop and shows the skills shop again. SkinsOpen, placed inside
            // the skills shop, hides it and leaves the rest to select.Select().
            Btn("SkinsBack", skinsGo.transform, () => { skinsGo.SetActive(false); skills.SetActive(true); });
            skinsGo.SetActive(false);
            Btn("SkinsOpen", skills.transform, () => { skills.SetActive(false); select.Select(); });
        }

        /// <summary>The items shop: six item slots, three in view, opened from the skills shop.</summary>
        static void ItemsShop(Transform parent, GameObject skills)
        {
            GameObject itemsGo = Ui("ItemsShop", parent);
            LanridorItemsShop items = itemsGo.AddComponent<LanridorItemsShop>();
            // Six item slots, using sprites item1 to item6.
            items.items = new LanridorItemSlot[6];
            for (int i = 0; i < 6; i++)
            {
                string n = (i + 1).ToString();
                LanridorItemSlot it = items.items[i] = Img("Item" + n, itemsGo.transform, "item" + n).gameObject.AddComponent<LanridorItemSlot>();
                // Each item slot has a name, a description, and a cost text on its buy button,
                // which calls the slot's own BuyItem.
                it.titleText = Loc("ItemName" + n, it.transform);
                it.descriptionText = Loc("ItemInfo" + n, it.transform);
                it.buttonBuyItem = Btn("BuyItem" + n, it.transform, it.BuyItem).gameObject;
                it.costText = Loc("ItemCost" + n, it.buttonBuyItem.transform);
            }
            items.buttonPrev = Btn("ItemsPrev", itemsGo.transform, items.PrevPage).gameObject;
            items.buttonNext = Btn("ItemsNext", itemsGo.transform, items.NextPage).gameObject;
            // Back and open switch between the items shop and the skills shop, as with skins, but
            // here the items object is shown directly.
            Btn("ItemsBack", itemsGo.transform, () => { itemsGo.SetActive(false); skills.SetActive(true); });
            itemsGo.SetActive(false);
            Btn("ItemsOpen", skills.transform, () => { skills.SetActive(false); itemsGo.SetActive(true); });
        }

        /// <summary>The level select: a swiped panel with a button per level of the Game scene.</summary>
        static void Levels(Transform parent)
        {
            GameObject panel = Ui("LevelPanel", parent);
            panel.transform.position = new Vector3(640, 360, 0);
            SwipePanelLevel swipe = panel.AddComponent<SwipePanelLevel>();
            swipe.speed = 10;
            // leftBorderX is set to -640, the negative of the panel's x.
            swipe.leftBorderX = -640;
            EventTrigger trigger = panel.AddComponent<EventTrigger>();
            // Pressing the panel turns swiping on, and releasing it turns swiping off.
            Entry(trigger, EventTriggerType.PointerDown, () => swipe.SetActiveSwipe(true));
            Entry(trigger, EventTriggerType.PointerUp, () => swipe.SetActiveSwipe(false));
            Sprite opened = Art("level_opened"), locked = Art("level_locked");
            for (int i = 1; i <= 3; i++)
            {
                // level is declared before the button so that its click lambda can capture it,
                // then assigned just after. Each pass declares a new variable, so each button
                // loads its own level.
                LevelButton level = null;
                Button b = Btn("Level" + i, panel.transform, () => level.LoadLevel());
                b.GetComponent<Image>().sprite = opened;
                level = b.gameObject.AddComponent<LevelButton>();
                // Levels are numbered 1 to 3, as are the Game scene's missions.
                level.levelNumber = i;
                level.textLevelNumber = Txt("LevelNumber" + i, b.transform, i.ToString());
                Loc("LevelTitle" + i, b.transform, "LEVEL");
                level.spriteButtonOpened = opened;
                level.spriteButtonLocked = locked;
                level.locker = Img("Locker" + i, b.transform, "locker");
                // Only the locker's Image component is disabled; its object stays active.
                level.locker.enabled = false;
                level.needInfo = Ui("NeedInfo" + i, b.transform);
                level.needInfo.SetActive(false);
                level.buyLevel = Ui("BuyLevel" + i, b.transform);
                level.buyLevel.SetActive(false);
                level.starsBack = Ui("Stars" + i, b.transform);
                // Each level has three lit and three unlit stars, and the lit ones start hidden.
                level.starsOpened = System.Array.ConvertAll(Images("Star" + i + "On", level.starsBack.transform, 3, "star_on"), s => s.gameObject);
                level.starsLocked = System.Array.ConvertAll(Images("Star" + i + "Off", level.starsBack.transform, 3, "star_off"), s => s.gameObject);
                foreach (GameObject s in level.starsOpened) s.SetActive(false);
                // Both flag arrays hold three entries, all false.
                level.needInfoFlags = new bool[3];
                level.buyLevelFlags = new bool[3];
            }
        }

        static void Styled(Text text, TextStyleType type)
        {
            text.gameObject.AddComponent<TextStyle>().type = type;
        }

        /// <summary>count Images named name1.., sharing one sprite named sprite (none when null).</summary>
        static Image[] Images(string name, Transform parent, int count, string sprite)
        {
            // All the images share one sprite, or none when sprite is null; their names run from
            // name1 to name followed by count.
            Sprite art = sprite == null ? null : Art(sprite);
            Image[] images = new Image[count];
            for (int i = 0; i < count; i++) (images[i] = Img(name + (i + 1), parent)).sprite = art;
            return images;
        }
    }
}
