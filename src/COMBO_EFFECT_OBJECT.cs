/*
 * Holds one combo effect: its type, word flag, tip text and affected buildings.
 */
using System.Collections.Generic;

public class COMBO_EFFECT_OBJECT
{
    public int wordEffectType;
    public PROFIT_COMBO_FLAG effectWordFlag;
    public string tipString;
    public List<buildingCtrl> buildingList;
};
