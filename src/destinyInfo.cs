/*
 * Carries one destiny event's data. It can be built empty with neutral defaults, copied field by
 * field from another instance, or filled from destinyCards.infos by serial number.
 */
using UnityEngine;


public class destinyInfo {
	public int      serNum;
	public string	title;
	public int      priority;
	public string	desc;
	public int      effectRnds;		// 效果回合數
	public int      bufNum;			// 數值
	public float    bufMutiple;     // 倍數
	public int      rmEffectID;		// 消弭卡片效用的 卡片ID
	public string   bufIconName;    // UI上的Icon
	public string   tipInfo1;       // tipo1 文字
	public string	tipInfo2;       // tipo2 文字

	public destinyInfo() {
        bufNum = 0;
        // Starting at 1.0 means an entry that never sets a multiplier scales income by one.
        bufMutiple = 1.0f;
		tipInfo1 = string.Empty;
		tipInfo2 = string.Empty;
	}

	/// <summary>
	/// All eleven fields are copied; the strings are immutable, so sharing them with the source is
	/// harmless.
	/// </summary>
	public destinyInfo(destinyInfo srcDestiny) {
        serNum		= srcDestiny.serNum;
        title		= srcDestiny.title;
        priority    = srcDestiny.priority;
        desc		= srcDestiny.desc;
        effectRnds	= srcDestiny.effectRnds;
        bufNum		= srcDestiny.bufNum;
        bufMutiple  = srcDestiny.bufMutiple;
        rmEffectID  = srcDestiny.rmEffectID;
		tipInfo1	= srcDestiny.tipInfo1;
		tipInfo2	= srcDestiny.tipInfo2;

        bufIconName = srcDestiny.bufIconName;
    }

	/// <summary>
	/// sno is treated as 1-based, so sno 5 reads infos[4]; any sno outside 1 to 38 throws
	/// IndexOutOfRangeException, and serNum comes from the argument rather than from the table
	/// entry.
	/// </summary>
	public destinyInfo(int sno) {
        serNum      = sno;
        title       = destinyCards.infos[sno-1].title;
        priority    = destinyCards.infos[sno-1].priority;
        desc        = destinyCards.infos[sno-1].desc;
        effectRnds  = destinyCards.infos[sno-1].effectRnds;
        bufNum      = destinyCards.infos[sno-1].bufNum;
        bufMutiple  = destinyCards.infos[sno-1].bufMutiple;
        rmEffectID  = destinyCards.infos[sno-1].rmEffectID;

        tipInfo1    = destinyCards.infos[sno-1].tipInfo1;
        tipInfo2    = destinyCards.infos[sno-1].tipInfo2;
        bufIconName = destinyCards.infos[sno-1].bufIconName;
	}
}
