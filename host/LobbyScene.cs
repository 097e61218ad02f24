using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The "lobby" scene: Lobby_UI with mainLobby.</summary>
    static void Lobby()
    {
        GameObject root = Engine.NewSceneRoot("Lobby_UI", typeof(mainLobby));
        mainLobby lobby = root.GetComponent<mainLobby>();

        // The function buttons: three toggles of one group, each telling mainLobby.
        for (int i = 1; i <= 3; i++)
        {
            UIToggle tab = Child(root, "commonUI/funcBtnGrp/btn" + i).AddComponent<UIToggle>();
            tab.group = 1;
            EventDelegate.Add(tab.onChange, lobby.onFuncBtnToogleValueChanged);
        }
        // The stage lists' scroll bars tell mapSelect, which shows the paging arrows.
        mapSelect stages = Child(root, "mapSelectWg").AddComponent<mapSelect>();
        foreach (string list in new[] { "normalStageListScrollview", "specialStagelistScrollview", "rankStagelistScrollview" })
            EventDelegate.Add(Child(root, "mapSelectWg/page1/" + list).AddComponent<UIScrollView>().horizontalScrollBar.onChange, stages.onScrollValueChange);
        // Widgets that start hidden: the first-run ones (initShow shows them), the package details,
        // role select and collections (the function buttons show them).
        Child(root, "roleSelectWg").SetActive(false);
        Child(root, "collectionWg").SetActive(false);
        Child(root, "initSetNickNameWg").SetActive(false);
        Child(root, "initRoleSelectWg").SetActive(false);
        Child(root, "mapSelectWg/page2/cardPackageDetailInfo").SetActive(false);
        // The package details' card prefab (hidden; cardPackageDetailInfo shows its copies): a toggle
        // of one group telling its own listCard (each copy's wiring points at the copy's listCard).
        GameObject card = Child(root, "mapSelectWg/page2/cardPackageDetailInfo/listCardTmp");
        card.SetActive(false);
        UIToggle cardToggle = card.AddComponent<UIToggle>();
        cardToggle.group = 8;
        EventDelegate.Add(cardToggle.onChange, card.AddComponent<listCard>().onToggleValueChange);
        // The card table's two tabs (the second shown on ranked stages only) are toggles of one group.
        for (int i = 1; i <= 2; i++)
            Child(root, "mapSelectWg/page2/cardEquipTable/btnTabs/btnTab" + i).AddComponent<UIToggle>().group = 9;
        // The first-run starting roles: three toggles of one group, read by initRoleSelectWg.
        for (int i = 1; i <= 3; i++)
            Child(root, "initRoleSelectWg/bg/roleGrid/role" + i).AddComponent<UIToggle>().group = 2;
        // The reward widget's rank-up effect prefab (art, blank here), whose particles rewardWg sets up.
        Child(root, "rewardWg").AddComponent<rewardWg>().m_rankUpEffectTmp = Resources.Load<GameObject>("rankUpEffect");
        LobbyWidgets(root);
        LobbyStore(root);
    }
}
