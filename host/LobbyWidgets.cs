using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The inspector wiring of the lobby's widgets (role select, shop, collections, menus).</summary>
    static void LobbyWidgets(GameObject root)
    {
        // Role select: the role item prefab (hidden; roleSelect shows its copies) is a toggle of one
        // group (one role chosen); its click listener comes before the toggle, so roleSelect sees
        // the item before it turns on.
        GameObject roleItem = Child(root, "roleSelectWg/roleStatusWgTmp");
        roleItem.SetActive(false);
        UIEventListener.Get(roleItem);
        roleItem.AddComponent<UIToggle>().group = 3;

        // Shop: three page tabs telling shopWidget, and the item rows of each page's list, which
        // shopWidget counts and looks up by Id. Prices: item 3 costs 10 pearls (the tutorial says
        // so); the others' inspector prices are not in the code, so each takes those same 10
        // pearls, or 1000 medals.
        shopWidget shop = Child(root, "topPanel/shopWidget").AddComponent<shopWidget>();
        int[][] pages = { new[] { 3, 8, 9, 10 }, new[] { 4, 11, 12 }, new[] { 1, 2, 5 } };
        shopItem.TYPE[] types = { shopItem.TYPE.CHARACTER, shopItem.TYPE.BUILDING, shopItem.TYPE.SPECIAL };
        for (int p = 0; p < 3; p++)
        {
            UIToggle tab = Child(root, "topPanel/shopWidget/BG/btnGrid/btn" + (p + 1)).AddComponent<UIToggle>();
            tab.group = 4;
            tab.startsActive = p == 0;
            EventDelegate.Add(tab.onChange, shop.onToggleBtnPress);
            foreach (int id in pages[p])
            {
                shopItem item = Child(root, "topPanel/shopWidget/BG/page" + (p + 1) + "/shopListScrollview" + (p + 1) + "/grid/item" + id).AddComponent<shopItem>();
                item.Id = id;
                item.ItemType = types[p];
                item.Price = 10;
                item.MPrice = 1000;
            }
        }

        // Collections: three page tabs, each telling collections.
        collections coll = Child(root, "collectionWg").AddComponent<collections>();
        EventDelegate.Callback[] onTab = { coll.onTabBtn1ToogleValueChanged, coll.onTabBtn2ToogleValueChanged, coll.onTabBtn3ToogleValueChanged };
        for (int i = 0; i < 3; i++)
        {
            UIToggle tab = Child(root, "collectionWg/bg/btnTabs/btnTab" + (i + 1)).AddComponent<UIToggle>();
            tab.group = 5;
            tab.startsActive = i == 0;
            EventDelegate.Add(tab.onChange, onTab[i]);
        }

        // The achievement row prefab (hidden; collections shows its copies): its reward icon is a
        // toggle, on once the reward is taken.
        Child(root, "collectionWg/bg/page2/achievementItemTmp").SetActive(false);
        Child(root, "collectionWg/bg/page2/achievementItemTmp/rewardIcon").AddComponent<UIToggle>();

        // Building details (collections, shop): hidden until shown, with its 3D preview rig; the
        // buildings' texture box, whose art is not in the repository: one blank texture and mesh
        // under the name its lookup falls back to.
        GameObject detail = Child(root, "UIBuildingDetailWg");
        detail.SetActive(false);
        detail.AddComponent<buildingDetailWg>().building3DShowObj = Engine.NewSceneRoot("building3DShow");
        buildingTextures box = Engine.NewSceneRoot("buildingTextureBox", typeof(buildingTextures)).GetComponent<buildingTextures>();
        box.buildTextureBox = new Texture[] { new Texture2D(1, 1) { name = "build_1001" } };
        box.buildMeshBox = new Mesh[] { new Mesh() { name = "build_1001" } };

        // System menu: the menu script on its widget, and its three panels beside it, hidden until
        // a menu item opens one.
        Child(root, "commonUI/systemMenuPanel/menuWg").AddComponent<lbSystemMenuWg>();
        GameObject options = Child(root, "commonUI/systemMenuPanel/optionSetWg");
        GameObject rules = Child(root, "commonUI/systemMenuPanel/ruleDescWg");
        options.SetActive(false);
        rules.SetActive(false);
        Child(root, "commonUI/systemMenuPanel/setNickNameWg").SetActive(false);
        // Options: the sound and music sliders.
        optionSetWg opt = options.AddComponent<optionSetWg>();
        EventDelegate.Add(Child(options, "itemGrid/item1/sliderBar").AddComponent<UISlider>().onChange, opt.onSoundVolumeChange);
        EventDelegate.Add(Child(options, "itemGrid/item2/sliderBar").AddComponent<UISlider>().onChange, opt.onMusicVolumeChange);
        // Rules: the three topic tabs, and the sub-topic tab prefab (hidden) the list is made of.
        ruleDescWg rule = rules.AddComponent<ruleDescWg>();
        for (int i = 1; i <= 3; i++)
        {
            UIToggle tab = Child(rules, "bg/tabBtnGrp_H/tabBtn" + i).AddComponent<UIToggle>();
            tab.group = 6;
            EventDelegate.Add(tab.onChange, rule.onHGrpToggleBtnPress);
        }
        GameObject subTabTmp = Child(rules, "tabBtnSubTmp");
        subTabTmp.SetActive(false);
        UIToggle subTab = subTabTmp.AddComponent<UIToggle>();
        subTab.group = 7;
        EventDelegate.Add(subTab.onChange, rule.onVGrpToggleBtnPress);
    }
}
