using System;


/// <summary>
/// Trick card kinds. Each kind is one bit, because a role keeps the kinds it has used as a set
/// (roleBase.usedTypeFlagAdd/Remove/Check) and saves it as an int under "cardTypeFlag".
/// NONE (0) means "any kind" to trickCardLogic.takeOneTrickCard; TYPE_MAX clears the whole set.
/// </summary>
[Flags]
public enum TRICK_CARD_TYPE{
	NONE		= 0,
	MANAGE		= 1 << 0,
	ATTACK		= 1 << 1,
	DEFENCE		= 1 << 2,
	MOVE		= 1 << 3,
	SPEC		= 1 << 4,
	TYPE_MAX	= 1 << 5
}

/// <summary>
/// Combo flags of a building, one bit each. buildingDetailWg walks the bits from FLAG_1BD_20
/// up to FLAG_MAX (i <<= 1) over its six combo labels, so FLAG_1BD_20 and the five flags after
/// it hold labels 0..5 (label 4 is the predominant combo); FLAG_MAX, the next bit, is never held
/// by a building and clears every flag when removed.
/// </summary>
[Flags]
public enum PROFIT_COMBO_FLAG{
	FLAG_NONE				= 0,
	FLAG_SUPPORT			= 1 << 0,
	FLAG_SUPPORT_MAKE		= 1 << 1,
	FLAG_CONTEND			= 1 << 2,
	FLAG_MONOPOLY_OPP		= 1 << 3,
	FLAG_PREDOMINANT_OPP	= 1 << 4,
	FLAG_1BD_20				= 1 << 5,
	FLAG_MONOPOLY			= 1 << 6,
	FLAG_OLIGOPOLY			= 1 << 7,
	FLAG_CHAINS				= 1 << 8,
	FLAG_PREDOMINANT		= 1 << 9,
	FLAG_AFFILIATES			= 1 << 10,
	FLAG_MAX				= 1 << 11
}

/// <summary>
/// ROLE_ACT_STEP_MAX is "no step" and the zero value, so a new role waits for its turn (a
/// roleEnemy acts as soon as it is in ROLE_WAIT_SELECT_BEFORE).
/// </summary>
public enum ROLE_ACT_STEP{
	ROLE_WAIT_SELECT_BEFORE = 1,
	ROLE_PATH_SELECT,
	ROLE_MOVE,
	ROLE_MOVE_FINISH,
	ROLE_DIRECT_MOVE,
	ROLE_KIDNAPPED,
	ROLE_KIDNAPPED_BACK,
	ROLE_ON_NEGOTIATION,
	ROLE_ON_SPECIAL_SKILL,
	ROLE_RUN_SKILL_DISCOUNT,
	ROLE_AFTER_SPECIAL_SKILL_DISCOUNT,
	ROLE_ACT_STEP_MAX = 0
}

/// <summary>
/// TYPE_MAX marks an empty buff icon slot.
/// </summary>
public enum ICON_TYPE{
	TRICK = 0,
	DESTINY,
	SPECIIALSKILL,
	TYPE_MAX
}

/// <summary>
/// TEACH_STEP_0..12 must be 16..28: mainLobby picks the teaching speech from the step's value.
/// </summary>
public enum LOBBY_STEP{
	ENTRY_LOBBY = 0,
	BACK_FROM_GAME,
	INIT_SET_NICKNAME,
	INIT_ROLE_SELECT,
	LOGIN_REWARD,
	MAPSTAGE_SELECT,
	ROLE_SELECT,
	SHOW_COLLECTIONS,
	LOADING,
	REWARD,
	SHOW_RANKUP,
	UNLOCK_ITEM_STAGEPASS,
	UNLOCK_ITEM_PEARL,
	UNLOCK_ITEM_CARDMAX,
	UNLOCK_ITEM_RANKUP,
	MAX,
	TEACH_STEP_0 = 16,
	TEACH_STEP_1,
	TEACH_STEP_2,
	TEACH_STEP_3,
	TEACH_STEP_4,
	TEACH_STEP_5,
	TEACH_STEP_6,
	TEACH_STEP_7,
	TEACH_STEP_8,
	TEACH_STEP_9,
	TEACH_STEP_10,
	TEACH_STEP_11,
	TEACH_STEP_12
}

/// <summary>
/// BT_NORMAL is every tile that can carry a building; BT_START and BT_JAIL are the two special
/// tiles.
/// </summary>
public enum BLOCK_TYPE{
	BT_NORMAL = 0,
	BT_START,
	BT_JAIL
}

public enum CARD_TYPE{
	TRICK = 0,
	DESTINY,
	TYPE_MAX
}

/// <summary>
/// PLAYER_MOLEY and AI1 index the role arrays of gameScnLogic ([0] the player, [1] the
/// opponent); USER, ENEMY and NPC are the kinds a role is given.
/// </summary>
public enum ROLE_TYPE{
	PLAYER_MOLEY	= 0,
	AI1				= 1,
	USER,
	ENEMY,
	NPC
}

public enum PL_CTRL_TYPE{
	NORMAL_BUY = 0,
	NEGOTIATION,
	SELL_OR_BUY,
	SELL_OR_REBUILD,
	SELL_REBUILD_OR_INVEST,
	SELL_REBUILD_OR_UPGRADE
}

/// <summary>
/// Saved as an int under "lastScene": 1 is the lobby, 2 the game.
/// </summary>
public enum SCENE{
	START_SCN	= 0,
	LOBBY_SCN	= 1,
	GAME_SCN	= 2,
	INIT_SET_SCN,
	TEACH_SCN
}

public enum EFFECTS{
	NONE = 0,
	EFF_CLEAR,
	EFF_COMBO_THUNDER_BLUE,
	EFF_COMBO_THUNDER_RED,
	EFF_COMBO_BOOM_GOLD
}

/// <summary>
/// MEDAL must be 0: shopItem treats a currency of 0 as medals.
/// </summary>
public enum CURRENCY_TYPE{
	MEDAL = 0,
	PEARL
}

/// <summary>
/// card.OnMouseDown also accepts the state whose value is 0, INIT_SHOW.
/// </summary>
public enum CARD_ST{
	INIT_SHOW = 0,
	IN_MAP,
	INHAND_SMALL,
	INHAND_BIG,
	ST_MAX
}

/// <summary>
/// MIX_0..MIX_1 (0..6) index the package sprite names and textures; SINGLE is never an index.
/// </summary>
public enum CARDPACKAGE_TYPE{
	MIX_0 = 0,
	MANAGE_0,
	ATTACK_0,
	DEFENCE_0,
	MOVE_0,
	SPEC_0,
	MIX_1,
	SINGLE
}

public enum MAP_TYPE{
	INIT = 0,
	TEACH,
	NORMAL,
	SPECIAL,
	RANK
}

public enum UNLOCK_TYPE{
	NONE = 0,
	TYPE_BUILDING,
	TYPE_CARD,
	TYPE_CARDMAX,
	TYPE_PEARL
}

public enum UNLOCK_REASON{
	STAGE_PASS = 0,
	RANK_UP
}
