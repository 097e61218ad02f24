/// <summary>
/// Sound indexes for globalObject.playSnd: n plays audio/000n, so every value lies in 1..49.
/// </summary>
public static class GAME_SOUND{
	public const int BTN_CLICK			= 1;
	public const int BTN_CANCEL			= 2;
	public const int CANT_DO			= 3;
	public const int HITWALL			= 4;
	public const int BUY				= 5;
	public const int GET_ITEM			= 6;
	public const int CARD_TAKE_UP		= 9;
	public const int CARD_RUN			= 10;
	public const int MOVECARD			= 11;
	public const int DESTINY_BAD		= 16;
	public const int DESTINY_NORMAL		= 24;
	public const int FLIPTRICKCARD		= 25;
	public const int DESTINY_GOOD		= 26;
	public const int CARD_SPEC			= 35;
	public const int CARD_USESPECCARD	= 36;
	public const int METEOR				= 37;
	public const int POPULAR_ADD		= 45;
	public const int LIGHTING_SHOOT		= 48;
	public const int PUSH_ASSET_WIN		= 49;
}

namespace DataTable
{
	/// <summary>
	/// The lobby widgets' names for two of the GAME_SOUND indexes.
	/// </summary>
	public static class globalSounds{
		public const int e_sndOpClick	= GAME_SOUND.BTN_CLICK;
		public const int e_sndOpClose	= GAME_SOUND.BTN_CANCEL;
	}
}

/// <summary>
/// Character idx values (characters.cs 0..9, enemys.cs 1000..1007), as compared with
/// selCharacterInfo.idx and passed to roleBase.checkIsSpecialSkillOn/Flag.
/// </summary>
public static class CHARACTER_IDX{
	public const int KAFUKA				= 1;	// moves again after building
	public const int STRONG_NEGOTIATION	= 3;	// buy discount, and removes 3 opponents in a negotiation
	public const int HUMAN_LIGHT		= 4;	// throws the dice again
	public const int EVIL_MOLEY			= 8;	// four dice
	public const int SPEC5				= 1005;	// removes half of the opponents in a negotiation
	public const int EVIL_SELF			= 1007;	// four dice
}

/// <summary>
/// Character potentials: indexes of characterInfo.potentialIcon.
/// </summary>
public static class CHARACTER_POTENTIAL{
	public const int STRAIGHT_FORWARD	= 6;
	public const int EAGER_TO_LEARN		= 7;
	public const int INTIMIDATION		= 8;
}

/// <summary>
/// Trick card serial numbers (trickCards.cs), the keys of roleBase.trickEffects.
/// </summary>
public static class TRICK_EFFECT_TYPE{
	public const int GET_DESTINY_BAD				= 2001;
	public const int ROLE_CANT_BE_MOVE				= 2007;
	public const int ROLE_KIPPING_NOMONEY			= 2008;
	public const int BUY_LAND_COST_X2				= 2014;
	public const int GIRLS_HAS_DIFFERENT_ROLL_DICE	= 2023;
	public const int SNO_REBUY						= 3010;
	public const int ROLE_ROLL_DICE_X2				= 4013;
	public const int ROLE_ROLL_DICE_WITH_DEBUFF		= 4014;
}

/// <summary>
/// Destiny card serial numbers (destinyCards.cs).
/// </summary>
public static class DESTINY_TYPE{
	public const int MATCH_STICK_MAN	= 32;
	public const int METEOR				= 33;
}

/// <summary>
/// Meteor awards: Random.Range(CASH, MAX) must reach each award, so they run on from CASH.
/// </summary>
public static class DESTINY_METEOR_AWARD{
	public const int CASH			= 0;
	public const int SKILL_POINT	= 1;
	public const int TRICK_CARD		= 2;
	public const int MAX			= 3;
}

public static class DESTINY_METEOR_RD_CASH{
	public const int MIN	= 300;
	public const int MAX	= 1001;
}

public static class DESTINY_METEOR_RD_SKILL{
	public const int MIN	= 10;
	public const int MAX	= 31;
}

/// <summary>
/// Card stars.
/// </summary>
public static class DESTINY_METEOR_RD_CARD{
	public const int MIN	= 1;
	public const int MAX	= 4;
}

/// <summary>
/// Indexes into clItems.infos of the card-use achievements, and the counts that finish them.
/// </summary>
public static class ACHIEVELISTID{
	public const int NICE_TRICKS_CLID		= 17;
	public const int MANAGE_TRICKS_CLID		= 18;
	public const int MOVE_TRICKS_CLID		= 19;
	public const int DEFENCE_TRICKS_CLID	= 20;
}

public static class GOALS_CNTS{
	public const int NICE_TRICKS_GOAL		= 10;
	public const int MANAGE_TRICKS_GOAL		= 10;
	public const int MOVE_TRICKS_GOAL		= 10;
	public const int DEFENCE_TRICKS_GOAL	= 10;
}

/// <summary>
/// The order argument of gameScnLogic.onControlUIVisible: 0 the bar before acting, 1 the bar
/// after the move, 2 the dice bar that Action opens.
/// </summary>
public static class ACTION_BAR_POSITION{
	public const int ROLE_ACT_BEFORE		= 0;
	public const int ROLE_CAN_DO_SOMETHING	= 1;
	public const int ROLE_ACT_AFTER			= 2;
}

/// <summary>
/// btnType of gameScnLogic.showPopupMsg (1 is its default).
/// </summary>
public static class POPUP_MSG_MODE{
	public const int ONE_BTN	= 1;
	public const int TWO_BTN	= 2;
	public const int NO_BTN		= 3;
	public const int DELAY_OK	= 4;
}

/// <summary>
/// wordEffectType of COMBO_EFFECT_OBJECT: 0 flying words only, 1 the small word, 2 the big
/// word with its background.
/// </summary>
public static class PROFIT_COMBO_TYPE{
	public const int PROFIT_COMBO_TYPE_PICKUP	= 1;
	public const int PROFIT_COMBO_TYPE_STORE	= 2;
}

/// <summary>
/// Popularity a tile gains when a role stops on it.
/// </summary>
public static class PART_INFO_POPULAR_ADD{
	public const int BY_SELF_MOVE	= 5;
}

/// <summary>
/// remoteActBlockPanel.showPanel types, tip1..tip4.
/// </summary>
public static class REMOTE_FAIL_TYPE{
	public const int REMOTE_FAIL_TYPE_CANTLOAD_REMOTE		= 1;
	public const int REMOTE_FAIL_TYPE_REMOTE_DATA_ABNORMAL	= 2;
	public const int REMOTE_FAIL_TYPE_EXECUTE_ERR			= 3;
	public const int REMOTE_FAIL_TYPE_SESSION_DATA_ERR		= 4;
}

/// <summary>
/// The boss stages (maps.cs).
/// </summary>
public static class SELECTMAP_ID{
	public const int BOSS_1004	= 1004;
	public const int BOSS_1005	= 1005;
	public const int BOSS_1006	= 1006;
}

/// <summary>
/// smallMap.smallMapType: 0 shows the board's state, 1 picks a tile to move to.
/// </summary>
public static class SMALL_MAP{
	public const int MINI_MAP	= 0;
}

/// <summary>
/// posIdx of gameScnLogic.showCardDesc.
/// </summary>
public static class STR_POS{
	public const int CENTER	= 1;
}

/// <summary>
/// teachInfos index of the first speech in the game scene; teachStep n speaks ST_MOVE + n.
/// </summary>
public static class SPEECH_TEACH{
	public const int ST_MOVE	= 4;
}

/// <summary>
/// Values of gameScnLogic.teachStep.
/// </summary>
public static class TEACH_UI_CTRL{
	public const int TURN_ON_PLAYER_SKILL		= 0;
	public const int TURN_ON_PLAYER_SKILL1		= 6;
	public const int TEACH_PLAYCARD				= 14;
	public const int TEACH_CARDRUN				= 17;
	public const int CLICK_BTN_SPECTRL2			= 18;
	public const int CLICK_LEFT_THROW_BTN		= 23;
	public const int CLICK_BTN_THR_SMALL_CITY	= 26;
}

/// <summary>
/// Depth of the hand-cards camera.
/// </summary>
public static class CARD_DEPTH{
	public const int INHAND	= 3;
}

/// <summary>
/// who of gameScnLogic.addBuffIcon/removeBuffIcon: 0 self, 1 enemy, 2 world.
/// </summary>
public static class ICON_POSITION{
	public const int GAME_TIP_BUF	= 2;
}
