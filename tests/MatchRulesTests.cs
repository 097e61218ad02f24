using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The match rules (trick and destiny cards, negotiation, combos, popularity, skills, the enemy AI
/// and bosses) through the project's own code.
/// </summary>
public class MatchRulesTests
{
    [Fact]
    public void TrickDrawsKeepToTheOwnersUnlocksAndTheAskedType()
    {
        using (TestGame game = new TestGame())
        {
            playerInfo pl = globalObject.Instance.plInfo;
            pl.initLoadPlayerData(new cloudSaveData());
            pl.cardsCanGet.AddRange(playerInfo.unlockCardNum[6]);
            globalObject.Instance.mapStageInfo = maps.getInfoByIdx(0);   // enemy rank 1
            new GameObject("enemy").AddComponent<roleEnemy>().initEnemyLimitBymapId();
            Assert.DoesNotContain(playerInfo.unlockCardNum[6][0], roleEnemy.cardUnlockList);

            trickCardLogic cards = new trickCardLogic();
            cards.init();
            bool userGotRankCard = false;
            for (int i = 0; i < 200; i++)
            {
                trickCardInfo u = cards.takeOneTrickCard(ROLE_TYPE.USER, -1, TRICK_CARD_TYPE.NONE, TRICK_CARD_TYPE.NONE);
                Assert.Contains(u.serNum, pl.cardsCanGet);
                userGotRankCard |= playerInfo.unlockCardNum[6].Contains(u.serNum) && !playerInfo.unlockCardNum[0].Contains(u.serNum);
                Assert.Contains(cards.takeOneTrickCard(ROLE_TYPE.ENEMY, -1, TRICK_CARD_TYPE.NONE, TRICK_CARD_TYPE.NONE).serNum, roleEnemy.cardUnlockList);
                Assert.Equal(TRICK_CARD_TYPE.MOVE, cards.takeOneTrickCard(ROLE_TYPE.USER, -1, TRICK_CARD_TYPE.MOVE, TRICK_CARD_TYPE.NONE).type);
                Assert.NotEqual(TRICK_CARD_TYPE.ATTACK, cards.takeOneTrickCard(ROLE_TYPE.USER, -1, TRICK_CARD_TYPE.NONE, TRICK_CARD_TYPE.ATTACK).type);
                trickCardInfo low = cards.takeOneTrickCard(ROLE_TYPE.ENEMY, TRICK_CARD_TYPE.ATTACK, 2);
                Assert.True(low.type == TRICK_CARD_TYPE.ATTACK && low.star <= 2);
            }
            Assert.True(userGotRankCard);
        }
    }

    // Stage mapId on the test board, as the lobby's Play and the loading scene leave it.
    static gameScnLogic StartMatch(TestGame game, uint mapId)
    {
        game.SavePlayer();
        globalObject.Instance.plInfo.initLoadPlayerData(cloudSaveData.loadFromLocal());
        globalObject.Instance.mapStageInfo = maps.getInfoByIdx(mapId);
        globalObject.Instance.plSelRoleIdx = 1;
        TestBoard.HandOver(TestBoard.Map(3, 5));
        game.Load("game", 0.1f);
        return game.Find("gameMain").GetComponent<gameScnLogic>();
    }

    const string Card1 = "handCards/cardGrps/card1";
    const string CardUseWg = "gameUIRoot/UIPLControl/cardUseWg/";

    // The player's first turn: the hand waits for a card or the dice.
    static roleBase PlayerTurn(gameScnLogic g)
    {
        for (int i = 0; i < 20 && roleBase.curActRole.actStep != ROLE_ACT_STEP.ROLE_WAIT_SELECT_BEFORE; i++)
            Engine.Run(0.5f);
        Engine.Run(1f);   // the hand slides in and turns face up
        Assert.Same(globalObject.Instance.leadingRole, roleBase.curActRole);
        return roleBase.curActRole;
    }

    static void GiveCard(gameScnLogic g, roleBase role, int sno)
    {
        g.roleAddCard(role, sno);
        g.arrangeCardsInHand(role);
    }

    // A tap on the 3D card in the hand (the mouse on its collider).
    static void PressCard(string path)
    {
        Engine.Find(path).SendMessage("OnMouseDown");
        Engine.Run(0.5f);
    }

    [Fact]
    public void TrickCardFromTheHandCanBeDroppedOrUsedOncePerType()
    {
        using (TestGame game = new TestGame())
        {
            gameScnLogic g = StartMatch(game, 0);
            Engine.Run(0.5f);
            GiveCard(g, globalObject.Instance.leadingRole, 1002);
            roleBase player = PlayerTurn(g);
            PressCard(Card1);
            game.Click(CardUseWg + "btnDrop", 2f);
            Assert.Empty(player.cardsOwn);
            Assert.False(player.usedTypeFlagCheck(TRICK_CARD_TYPE.MANAGE));

            GiveCard(g, player, 1001);
            PressCard(Card1);
            game.Click(CardUseWg + "descBg/btnUse", 3f);
            Assert.Empty(player.cardsOwn);
            Assert.True(player.usedTypeFlagCheck(TRICK_CARD_TYPE.MANAGE));
            Assert.Contains("\"1001\":\"8\"", PlayerPrefs.GetString("worldTrickData"));

            // A second card of the same type cannot be used this turn.
            GiveCard(g, player, 1002);
            PressCard(Card1);
            Assert.False(game.Find(Card1).GetComponent<card>().canBeUse);
        }
    }
}
