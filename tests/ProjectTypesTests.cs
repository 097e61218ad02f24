/*
 * Tests project types inside a running TestGame. One test writes a player through
 * cloudSaveData.saveToLocal and reads it back after a Restart through loadFromLocal and
 * playerInfo.initLoadPlayerData. The other two test the flag sets that roleBase keeps for used
 * trick card types and that buildingCtrl keeps for profit combos. The flag tests set
 * globalObject.isTeachMode before they add their components.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProjectTypesTests
{
    [Fact]
    public void PlayerSaveRoundTripsThroughPlayerPrefsIntoInitLoadPlayerData()
    {
        using (TestGame game = new TestGame())
        {
            playerInfo pl = globalObject.Instance.plInfo;
            // Loading before anything is saved fills the player from what loadFromLocal returns on
            // an empty store, and the next assert shows that this counts as a new player.
            pl.initLoadPlayerData(cloudSaveData.loadFromLocal());
            Assert.True(globalObject.isTeachMode);   // no save yet: a new player
            globalObject.isTeachMode = false;
            pl.nickname = "Ann";
            // 3000000000 is above int.MaxValue (2147483647), so the round trip checks that exp
            // keeps its full unsigned range.
            pl.exp = 3000000000u;
            pl.medalCnts = 1234;
            pl.pearlCnts = 56;
            pl.ownShopItemList.Add(4);
            cloudSaveData.saveToLocal();

            // Restart drops the in-memory state, so the asserts below read what saveToLocal wrote.
            game.Restart();
            playerInfo loaded = globalObject.Instance.plInfo;
            loaded.initLoadPlayerData(cloudSaveData.loadFromLocal());
            Assert.False(globalObject.isTeachMode);
            Assert.Equal("Ann", loaded.nickname);
            Assert.Equal(3000000000u, loaded.exp);
            Assert.Equal(1234, loaded.medalCnts);
            Assert.Equal(56, loaded.pearlCnts);
            Assert.Contains(4, loaded.ownShopItemList);
        }
    }

    [Fact]
    public void UsedTrickCardTypesAreKeptAsBitFlags()
    {
        using (TestGame game = new TestGame())
        {
            globalObject.isTeachMode = true;
            roleBase role = new GameObject("role").AddComponent<roleBase>();
            // DEFENCE is added too, yet it checks false below, while MANAGE and ATTACK stay set.
            role.usedTypeFlagAdd(TRICK_CARD_TYPE.MANAGE);
            role.usedTypeFlagAdd(TRICK_CARD_TYPE.ATTACK);
            role.usedTypeFlagAdd(TRICK_CARD_TYPE.DEFENCE);
            Assert.True(role.usedTypeFlagCheck(TRICK_CARD_TYPE.MANAGE));
            Assert.True(role.usedTypeFlagCheck(TRICK_CARD_TYPE.ATTACK));
            Assert.False(role.usedTypeFlagCheck(TRICK_CARD_TYPE.MOVE));
            Assert.False(role.usedTypeFlagCheck(TRICK_CARD_TYPE.DEFENCE));

            role.usedTypeFlagRemove(TRICK_CARD_TYPE.MANAGE);
            Assert.False(role.usedTypeFlagCheck(TRICK_CARD_TYPE.MANAGE));
            Assert.True(role.usedTypeFlagCheck(TRICK_CARD_TYPE.ATTACK));
            // Removing TYPE_MAX also clears the remaining ATTACK flag, so it works as a clear-all.
            role.usedTypeFlagRemove(TRICK_CARD_TYPE.TYPE_MAX);
            Assert.False(role.usedTypeFlagCheck(TRICK_CARD_TYPE.ATTACK));
        }
    }

    [Fact]
    public void ProfitComboFlagsAreBitsAndSpecBuildingsTakeNone()
    {
        using (TestGame game = new TestGame())
        {
            globalObject.isTeachMode = true;
            buildingCtrl shop = new GameObject("shop").AddComponent<buildingCtrl>();
            shop.info = buildings.buildingsCatering[0];
            shop.addProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_CHAINS);
            shop.addProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_MONOPOLY);
            shop.removeProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_CHAINS);
            Assert.False(shop.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_CHAINS));
            Assert.True(shop.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_MONOPOLY));
            // FLAG_MAX works the same way: removing it leaves no profit combo flag set.
            shop.removeProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_MAX);
            Assert.False(shop.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_MONOPOLY));

            buildingCtrl spec = new GameObject("spec").AddComponent<buildingCtrl>();
            // A building taken from buildingsSpecial keeps no profit combo flag, so the add below
            // has no effect.
            spec.info = buildings.buildingsSpecial[0];
            spec.addProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_CHAINS);
            Assert.False(spec.isHaveProfitComboFlags(PROFIT_COMBO_FLAG.FLAG_CHAINS));
        }
    }
}
