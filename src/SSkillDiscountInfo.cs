/*
 * Holds the details of a skill-based discount between a seller and a buyer role; the constructor
 * marks it unset with discountType -1 and null references.
 */
using UnityEngine;

public class SSkillDiscountInfo
{
    public const int SPECIAL_SKILL_NEGOTIATE = 2;

    public int discountType;
    public roleBase seller;
    public roleBase buyer;
    public int spend;
    public buildingInfo buildInfo;
    public tileBlock curTileOn;
    public GameObject recvGameObject;

    public SSkillDiscountInfo()
    {
        discountType = -1;
        seller = null;
        buyer = null;
        buildInfo = null;
        curTileOn = null;
        recvGameObject = null;
    }
}
