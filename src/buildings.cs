/// <summary>
/// Holds the building catalogue as static tables: one array per category, a single empty-lot entry,
/// and two lookups that arrange the four trading categories into a ring. Each entry has a
/// category-coded number, asset names for its model and icon, an enable flag, display text, and
/// four parallel int arrays (cost, skillPts, profit, spend). Nothing in this class reads those
/// arrays, so the values and array shapes in the tables are the whole contract. getUpstreamType and
/// getDownstreamType give a neighbour only for CATERING, SERVICE, LOGISTICS and PRODUCE, and both
/// follow the same four-step cycle in opposite directions.
/// </summary>
public class buildings
{
    /// <summary>
    /// The empty lot differs from every category entry. Its type is ALL, its number and desc keep
    /// their defaults, and its modal is empty. Each numeric array holds a single zero instead of
    /// three values, so reading slot 1 or 2 of these arrays on this entry goes out of range. Its
    /// icon "build_5000" sits just below the special range 5001–5005.
    /// </summary>
    public static buildingInfo land = new buildingInfo()
    {
        type = BUILDING_TYPE.ALL,
        name = "空地",
        modal = string.Empty,
        icon = "build_5000",
        isEnable = true,
        cost = new int[] { 0 },
        skillPts = new int[] { 0 },
        profit = new int[] { 0 },
        spend = new int[] { 0 },
    };

    #region 餐飲類
    /// <summary>
    /// Nine catering entries, numbered 1001–1009. In each one, cost is the first value times 1, 2
    /// and 3 (250 → 500 → 750 for 1001), skillPts is non-zero only in its first slot, and desc is
    /// the same text. Entries are ordered by number, not by price: 1009 costs 600, while 1008 costs
    /// 1000. A new entry needs three values in each of the four arrays so they stay parallel.
    /// </summary>
    public static buildingInfo[] buildingsCatering = {
        new buildingInfo()
        {
            // The thousands digit of number matches the category, from 1 for catering to 5 for
            // special. modal and icon are both "build_" followed by that number, so the three
            // values must change together. Here skillPts[0] is 0; in other catering entries it
            // ranges up to 30, for 1007 and 1008.
            number = 1001,
            type = BUILDING_TYPE.CATERING,
            name = "炸雞店",
            modal = "build_1001",
            icon = "build_1001",
            isEnable = true,
            cost = new int[] { 250, 500, 750 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 12, 14, 16 },
            spend = new int[] { 50, 90, 130 },
            desc = "每個月,本地的人氣值+3點。\n週圍1格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 1002,
            type = BUILDING_TYPE.CATERING,
            name = "小吃店",
            modal = "build_1002",
            icon = "build_1002",
            isEnable = true,
            cost = new int[] { 350, 700, 1050 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 12, 14, 16 },
            spend = new int[] { 60, 105, 150 },
            desc = "每個月,本地的人氣值+3點。\n週圍1格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 1003,
            type = BUILDING_TYPE.CATERING,
            name = "燒烤店",
            modal = "build_1003",
            icon = "build_1003",
            isEnable = true,
            cost = new int[] { 350, 700, 1050 },
            skillPts = new int[] { 5, 0, 0 },
            profit = new int[] { 14, 15, 17 },
            spend = new int[] { 60, 100, 140 },
            desc = "每個月,本地的人氣值+3點。\n週圍1格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 1004,
            type = BUILDING_TYPE.CATERING,
            name = "喫茶店",
            modal = "build_1004",
            icon = "build_1004",
            isEnable = true,
            cost = new int[] { 450, 900, 1350 },
            skillPts = new int[] { 10, 0, 0 },
            profit = new int[] { 12, 14, 16 },
            spend = new int[] { 60, 120, 180 },
            desc = "每個月,本地的人氣值+3點。\n週圍1格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 1005,
            type = BUILDING_TYPE.CATERING,
            name = "火鍋料理店",
            modal = "build_1005",
            icon = "build_1005",
            isEnable = true,
            cost = new int[] { 500, 1000, 1500 },
            skillPts = new int[] { 10, 0, 0 },
            profit = new int[] { 12, 14, 16 },
            spend = new int[] { 70, 140, 200 },
            desc = "每個月,本地的人氣值+3點。\n週圍1格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 1006,
            type = BUILDING_TYPE.CATERING,
            name = "吃到飽餐廳",
            modal = "build_1006",
            icon = "build_1006",
            isEnable = true,
            cost = new int[] { 700, 1400, 2100 },
            skillPts = new int[] { 20, 0, 0 },
            profit = new int[] { 15, 17, 20 },
            spend = new int[] { 100, 200, 280 },
            desc = "每個月,本地的人氣值+3點。\n週圍1格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 1007,
            type = BUILDING_TYPE.CATERING,
            name = "日式料理店",
            modal = "build_1007",
            icon = "build_1007",
            isEnable = true,
            cost = new int[] { 900, 1800, 2700 },
            skillPts = new int[] { 30, 0, 0 },
            profit = new int[] { 15, 17, 20 },
            spend = new int[] { 150, 255, 360 },
            desc = "每個月,本地的人氣值+3點。\n週圍1格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 1008,
            type = BUILDING_TYPE.CATERING,
            name = "法式料理",
            modal = "build_1008",
            icon = "build_1008",
            isEnable = true,
            cost = new int[] { 1000, 2000, 3000 },
            skillPts = new int[] { 30, 0, 0 },
            profit = new int[] { 15, 17, 20 },
            spend = new int[] { 160, 280, 400 },
            desc = "每個月,本地的人氣值+3點。\n週圍1格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 1009,
            type = BUILDING_TYPE.CATERING,
            name = "西餐牛排店",
            modal = "build_1009",
            icon = "build_1009",
            isEnable = true,
            cost = new int[] { 600, 1200, 1800 },
            skillPts = new int[] { 15, 0, 0 },
            profit = new int[] { 16, 18, 21 },
            spend = new int[] { 80, 160, 240 },
            desc = "每個月,本地的人氣值+3點。\n週圍1格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        }
    };
    #endregion

    #region 服務類
    /// <summary>
    /// Nine service entries, numbered 2001–2009, with the same 1×, 2×, 3× cost pattern and a shared
    /// desc. Unlike catering, spend here is also an exact multiple of its first value (30, 60, 90
    /// for 2001). Profit starts between 15 and 21 and rises by one or two per slot. 2003 is the
    /// only service entry with all-zero skillPts; the highest first-slot values are 50 and 60, for
    /// 2007 and 2008.
    /// </summary>
    public static buildingInfo[] buildingsService = {
        new buildingInfo()
        {
            // Slots 0, 1 and 2 line up across cost, skillPts, profit and spend. For 2001, slot 1
            // is cost 360, skillPts 0, profit 22 and spend 60.
            number = 2001,
            type = BUILDING_TYPE.SERVICE,
            name = "理髮廳",
            modal = "build_2001",
            icon = "build_2001",
            isEnable = true,
            cost = new int[] { 180, 360, 540 },
            skillPts = new int[] { 5, 0, 0 },
            profit = new int[] { 20, 22, 24 },
            spend = new int[] { 30, 60, 90 },
            desc = "每個月,本地的人氣值+2點。\n投資效果：技術↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 2002,
            type = BUILDING_TYPE.SERVICE,
            name = "塑身中心",
            modal = "build_2002",
            icon = "build_2002",
            isEnable = true,
            cost = new int[] { 420, 840, 1260 },
            skillPts = new int[] { 20, 0, 0 },
            profit = new int[] { 20, 22, 24 },
            spend = new int[] { 90, 180, 270 },
            desc = "每個月,本地的人氣值+2點。\n投資效果：技術↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 2003,
            type = BUILDING_TYPE.SERVICE,
            name = "保全公司",
            modal = "build_2003",
            icon = "build_2003",
            isEnable = true,
            cost = new int[] { 300, 600, 900 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 15, 16, 17 },
            spend = new int[] { 75, 150, 225 },
            desc = "每個月,本地的人氣值+2點。\n投資效果：技術↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 2004,
            type = BUILDING_TYPE.SERVICE,
            name = "診所",
            modal = "build_2004",
            icon = "build_2004",
            isEnable = true,
            cost = new int[] { 550, 1100, 1650 },
            skillPts = new int[] { 30, 0, 0 },
            profit = new int[] { 20, 22, 24 },
            spend = new int[] { 80, 160, 240 },
            desc = "每個月,本地的人氣值+2點。\n投資效果：技術↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 2005,
            type = BUILDING_TYPE.SERVICE,
            name = "廣告公司",
            modal = "build_2005",
            icon = "build_2005",
            isEnable = true,
            cost = new int[] { 400, 800, 1200 },
            skillPts = new int[] { 15, 0, 0 },
            profit = new int[] { 18, 20, 22 },
            spend = new int[] { 80, 160, 240 },
            desc = "每個月,本地的人氣值+2點。\n投資效果：技術↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 2006,
            type = BUILDING_TYPE.SERVICE,
            name = "遊樂中心",
            modal = "build_2006",
            icon = "build_2006",
            isEnable = true,
            cost = new int[] { 650, 1300, 1950 },
            skillPts = new int[] { 40, 0, 0 },
            profit = new int[] { 20, 22, 24 },
            spend = new int[] { 150, 300, 450 },
            desc = "每個月,本地的人氣值+2點。\n投資效果：技術↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 2007,
            type = BUILDING_TYPE.SERVICE,
            name = "休閒旅館",
            modal = "build_2007",
            icon = "build_2007",
            isEnable = true,
            cost = new int[] { 800, 1600, 2400 },
            skillPts = new int[] { 50, 0, 0 },
            profit = new int[] { 20, 22, 24 },
            spend = new int[] { 180, 360, 540 },
            desc = "每個月,本地的人氣值+2點。\n投資效果：技術↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 2008,
            type = BUILDING_TYPE.SERVICE,
            name = "夜總會",
            modal = "build_2008",
            icon = "build_2008",
            isEnable = true,
            cost = new int[] { 1000, 2000, 3000 },
            skillPts = new int[] { 60, 0, 0 },
            profit = new int[] { 20, 22, 24 },
            spend = new int[] { 200, 400, 600 },
            desc = "每個月,本地的人氣值+2點。\n投資效果：技術↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 2009,
            type = BUILDING_TYPE.SERVICE,
            name = "美甲店",
            modal = "build_2009",
            icon = "build_2009",
            isEnable = true,
            cost = new int[] { 280, 560, 840 },
            skillPts = new int[] { 5, 0, 0 },
            profit = new int[] { 21, 23, 25 },
            spend = new int[] { 40, 80, 120 },
            desc = "每個月,本地的人氣值+2點。\n投資效果：技術↑、負擔↓",
        }
    };
    #endregion

    #region 流通類
    /// <summary>
    /// Eight logistics entries, numbered 3001–3008. That is one fewer than the catering, service
    /// and produce arrays, so category arrays differ in length. Profit is 15, 18, 21 for every
    /// entry except 3008, which has 16, 19, 22. Costs follow the 1×, 2×, 3× pattern (200, 400, 600
    /// for 3001), and only 3001 and 3003 need no skill points.
    /// </summary>
    public static buildingInfo[] buildingsLogistics = {
        new buildingInfo()
        {
            // Cost 200/400/600 against spend 50/100/150, so each slot's spend is a quarter of that
            // slot's cost.
            number = 3001,
            type = BUILDING_TYPE.LOGISTICS,
            name = "雜貨店",
            modal = "build_3001",
            icon = "build_3001",
            isEnable = true,
            cost = new int[] { 200, 400, 600 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 15, 18, 21 },
            spend = new int[] { 50, 100, 150 },
            desc = "每個月,本地的人氣值+1點。\n週圍2格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 3002,
            type = BUILDING_TYPE.LOGISTICS,
            name = "貨運公司",
            modal = "build_3002",
            icon = "build_3002",
            isEnable = true,
            cost = new int[] { 330, 660, 990 },
            skillPts = new int[] { 5, 0, 0 },
            profit = new int[] { 15, 18, 21 },
            spend = new int[] { 60, 120, 180 },
            desc = "每個月,本地的人氣值+1點。\n週圍2格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 3003,
            type = BUILDING_TYPE.LOGISTICS,
            name = "玩具店",
            modal = "build_3003",
            icon = "build_3003",
            isEnable = true,
            cost = new int[] { 300, 600, 900 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 15, 18, 21 },
            spend = new int[] { 75, 150, 220 },
            desc = "每個月,本地的人氣值+1點。\n週圍2格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 3004,
            type = BUILDING_TYPE.LOGISTICS,
            name = "24H超商",
            modal = "build_3004",
            icon = "build_3004",
            isEnable = true,
            cost = new int[] { 400, 800, 1200 },
            skillPts = new int[] { 10, 0, 0 },
            profit = new int[] { 15, 18, 21 },
            spend = new int[] { 80, 160, 240 },
            desc = "每個月,本地的人氣值+1點。\n週圍2格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 3005,
            type = BUILDING_TYPE.LOGISTICS,
            name = "書店",
            modal = "build_3005",
            icon = "build_3005",
            isEnable = true,
            cost = new int[] { 480, 960, 1440 },
            skillPts = new int[] { 10, 0, 0 },
            profit = new int[] { 15, 18, 21 },
            spend = new int[] { 90, 180, 270 },
            desc = "每個月,本地的人氣值+1點。\n週圍2格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 3006,
            type = BUILDING_TYPE.LOGISTICS,
            name = "精品店",
            modal = "build_3006",
            icon = "build_3006",
            isEnable = true,
            cost = new int[] { 600, 1200, 1800 },
            skillPts = new int[] { 15, 0, 0 },
            profit = new int[] { 15, 18, 21 },
            spend = new int[] { 110, 220, 330 },
            desc = "每個月,本地的人氣值+1點。\n週圍2格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 3007,
            type = BUILDING_TYPE.LOGISTICS,
            name = "服飾店",
            modal = "build_3007",
            icon = "build_3007",
            isEnable = true,
            cost = new int[] { 800, 1600, 2400 },
            skillPts = new int[] { 15, 0, 0 },
            profit = new int[] { 15, 18, 21 },
            spend = new int[] { 160, 320, 480 },
            desc = "每個月,本地的人氣值+1點。\n週圍2格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        },
        new buildingInfo()
        {
            number = 3008,
            type = BUILDING_TYPE.LOGISTICS,
            name = "百貨公司",
            modal = "build_3008",
            icon = "build_3008",
            isEnable = true,
            cost = new int[] { 1000, 2000, 3000 },
            skillPts = new int[] { 25, 0, 0 },
            profit = new int[] { 16, 19, 22 },
            spend = new int[] { 200, 400, 600 },
            desc = "每個月,本地的人氣值+1點。\n週圍2格地的人氣值+1點。\n投資效果：人氣↑、收益↑、負擔↓",
        }
    };
    #endregion

    #region 生產類
    /// <summary>
    /// Nine production entries, numbered 4001–4009. Entries 4001–4007 have profit and spend fixed
    /// at 20 in all three slots, so only their cost grows with the slot. 4008 raises profit to 20,
    /// 25, 30 while spend stays 20. 4009 has zero profit, and its spend falls as the slot rises
    /// (200, 150, 100), the only falling spend among enabled entries. 4008 and 4009 are the only
    /// entries in this array whose desc carries an extra line.
    /// </summary>
    public static buildingInfo[] buildingsProduce = {
        new buildingInfo()
        {
            // This is the cheapest entry in the catalogue apart from the empty lot: cost 100, 200,
            // 300, with no skill points needed.
            number = 4001,
            type = BUILDING_TYPE.PRODUCE,
            name = "農園",
            modal = "build_4001",
            icon = "build_4001",
            isEnable = true,
            cost = new int[] { 100, 200, 300 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 20, 20, 20 },
            spend = new int[] { 20, 20, 20 },
            desc = "每個月,本地的人氣值-3點。\n週圍1格地的人氣值-2點。\n投資效果：收益↑、技術↑",
        },
        new buildingInfo()
        {
            number = 4002,
            type = BUILDING_TYPE.PRODUCE,
            name = "牧場",
            modal = "build_4002",
            icon = "build_4002",
            isEnable = true,
            cost = new int[] { 120, 240, 360 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 20, 20, 20 },
            spend = new int[] { 20, 20, 20 },
            desc = "每個月,本地的人氣值-3點。\n週圍1格地的人氣值-2點。\n投資效果：收益↑、技術↑",
        },
        new buildingInfo()
        {
            number = 4003,
            type = BUILDING_TYPE.PRODUCE,
            name = "工藝工廠",
            modal = "build_4003",
            icon = "build_4003",
            isEnable = true,
            cost = new int[] { 180, 360, 540 },
            skillPts = new int[] { 10, 0, 0 },
            profit = new int[] { 20, 20, 20 },
            spend = new int[] { 20, 20, 20 },
            desc = "每個月,本地的人氣值-3點。\n週圍1格地的人氣值-2點。\n投資效果：收益↑、技術↑",
        },
        new buildingInfo()
        {
            number = 4004,
            type = BUILDING_TYPE.PRODUCE,
            name = "莊園",
            modal = "build_4004",
            icon = "build_4004",
            isEnable = true,
            cost = new int[] { 250, 500, 750 },
            skillPts = new int[] { 15, 0, 0 },
            profit = new int[] { 20, 20, 20 },
            spend = new int[] { 20, 20, 20 },
            desc = "每個月,本地的人氣值-3點。\n週圍1格地的人氣值-2點。\n投資效果：收益↑、技術↑",
        },
        new buildingInfo()
        {
            number = 4005,
            type = BUILDING_TYPE.PRODUCE,
            name = "水產養殖",
            modal = "build_4005",
            icon = "build_4005",
            isEnable = true,
            cost = new int[] { 300, 600, 900 },
            skillPts = new int[] { 20, 0, 0 },
            profit = new int[] { 20, 20, 20 },
            spend = new int[] { 20, 20, 20 },
            desc = "每個月,本地的人氣值-3點。\n週圍1格地的人氣值-2點。\n投資效果：收益↑、技術↑",
        },
        new buildingInfo()
        {
            number = 4006,
            type = BUILDING_TYPE.PRODUCE,
            name = "金屬工廠",
            modal = "build_4006",
            icon = "build_4006",
            isEnable = true,
            cost = new int[] { 350, 700, 1050 },
            skillPts = new int[] { 25, 0, 0 },
            profit = new int[] { 20, 20, 20 },
            spend = new int[] { 20, 20, 20 },
            desc = "每個月,本地的人氣值-3點。\n週圍1格地的人氣值-2點。\n投資效果：收益↑、技術↑",
        },
        new buildingInfo()
        {
            number = 4007,
            type = BUILDING_TYPE.PRODUCE,
            name = "化學工廠",
            modal = "build_4007",
            icon = "build_4007",
            isEnable = true,
            cost = new int[] { 450, 900, 1350 },
            skillPts = new int[] { 50, 0, 0 },
            profit = new int[] { 20, 20, 20 },
            spend = new int[] { 20, 20, 20 },
            desc = "每個月,本地的人氣值-3點。\n週圍1格地的人氣值-2點。\n投資效果：收益↑、技術↑",
        },
        new buildingInfo()
        {
            number = 4008,
            type = BUILDING_TYPE.PRODUCE,
            name = "軟體開發",
            modal = "build_4008",
            icon = "build_4008",
            isEnable = true,
            cost = new int[] { 330, 660, 990 },
            skillPts = new int[] { 60, 0, 0 },
            profit = new int[] { 20, 25, 30 },
            spend = new int[] { 20, 20, 20 },
            desc = "每個月,本地的人氣值-3點。\n週圍1格地的人氣值-2點。\n每回技術點+2。\n投資效果：收益↑、技術↑3倍",
        },
        new buildingInfo()
        {
            number = 4009,
            type = BUILDING_TYPE.PRODUCE,
            name = "技術研究所",
            modal = "build_4009",
            icon = "build_4009",
            isEnable = true,
            cost = new int[] { 300, 600, 900 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 0, 0, 0 },
            spend = new int[] { 200, 150, 100 },
            desc = "每個月,本地的人氣值-3點。\n週圍1格地的人氣值-2點。\n每回技術點+5。\n投資效果：技術↑3倍",
        }
    };
    #endregion

    #region 特殊
    /// <summary>
    /// Five special entries, numbered 5001–5005. They are the only entries in the file with
    /// isEnable set to false. Each has a non-zero value only in slot 0 of cost and spend; the other
    /// slots are zero, and profit and skillPts are all zero, so slots 1 and 2 read as 0 rather than
    /// failing. Each desc here is different, unlike the shared text in the four trading categories.
    /// SPEC has no neighbour in either lookup below.
    /// </summary>
    public static buildingInfo[] buildingsSpecial = {
        new buildingInfo()
        {
            // Only slot 0 carries numbers (cost 300, spend 20). Across this array, slot-0 cost
            // rises from 300 to 2000 (5005) and spend from 20 to 200.
            number = 5001,
            type = BUILDING_TYPE.SPEC,
            name = "公寓",
            modal = "build_5001",
            icon = "build_5001",
            isEnable = false,
            cost = new int[] { 300, 0, 0 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 0, 0, 0 },
            spend = new int[] { 20, 0, 0 },
            desc = "每個月,本地的人氣值+2點。\n週圍2格地的人氣值+1點。",
        },
        new buildingInfo()
        {
            number = 5002,
            type = BUILDING_TYPE.SPEC,
            name = "透天厝",
            modal = "build_5002",
            icon = "build_5002",
            isEnable = false,
            cost = new int[] { 600, 0, 0 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 0, 0, 0 },
            spend = new int[] { 40, 0, 0 },
            desc = "每個月,本地的人氣值+2點。\n週圍2格地的人氣值+1點。",
        },
        new buildingInfo()
        {
            number = 5003,
            type = BUILDING_TYPE.SPEC,
            name = "華廈",
            modal = "build_5003",
            icon = "build_5003",
            isEnable = false,
            cost = new int[] { 900, 0, 0 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 0, 0, 0 },
            spend = new int[] { 80, 0, 0 },
            desc = "每個月,本地的人氣值+3點。\n週圍2格地的人氣值+2點。",
        },
        new buildingInfo()
        {
            number = 5004,
            type = BUILDING_TYPE.SPEC,
            name = "豪宅",
            modal = "build_5004",
            icon = "build_5004",
            isEnable = false,
            cost = new int[] { 1500, 0, 0 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 0, 0, 0 },
            spend = new int[] { 120, 0, 0 },
            desc = "每個月,本地的人氣值-3點。\n週圍2格地的人氣值-2點。",
        },
        new buildingInfo()
        {
            number = 5005,
            type = BUILDING_TYPE.SPEC,
            name = "辦公大樓",
            modal = "build_5005",
            icon = "build_5005",
            isEnable = false,
            cost = new int[] { 2000, 0, 0 },
            skillPts = new int[] { 0, 0, 0 },
            profit = new int[] { 0, 0, 0 },
            spend = new int[] { 200, 0, 0 },
            desc = "每個月,本地的人氣值+4點。\n週圍2格地的人氣值+3點。",
        }
    };
    #endregion

    #region 產業鍊
    /// <summary>取得上游
    /// </summary>
    public static BUILDING_TYPE getUpstreamType(BUILDING_TYPE bt)
    {
        // Maps each trading category to the one before it on the ring PRODUCE → CATERING → SERVICE
        // → LOGISTICS → PRODUCE. Applying it four times returns the input.
        switch(bt)
        {
            // For example, getUpstreamType(CATERING) gives PRODUCE, and getDownstreamType(PRODUCE)
            // gives CATERING back.
            case BUILDING_TYPE.CATERING: return BUILDING_TYPE.PRODUCE;
            case BUILDING_TYPE.SERVICE: return BUILDING_TYPE.CATERING;
            // LOGISTICS sits between SERVICE on this side and PRODUCE on the downstream side.
            case BUILDING_TYPE.LOGISTICS: return BUILDING_TYPE.SERVICE;
            // This case closes the ring: PRODUCE, the upstream of CATERING above, has LOGISTICS as
            // its own upstream.
            case BUILDING_TYPE.PRODUCE: return BUILDING_TYPE.LOGISTICS;
            // ALL, SPEC and any other value fall here. TYPE_MAX is the "no neighbour" result, so
            // callers need to check for it before treating the result as a category.
            default: return BUILDING_TYPE.TYPE_MAX;
        }
    }

    /// <summary>取得下游
    /// </summary>
    public static BUILDING_TYPE getDownstreamType(BUILDING_TYPE bt)
    {
        // This is the exact inverse of getUpstreamType on the four trading categories:
        // getDownstreamType(getUpstreamType(x)) == x for each of them, case by case. The two
        // switches must be edited together.
        switch (bt)
        {
            case BUILDING_TYPE.CATERING: return BUILDING_TYPE.SERVICE;
            case BUILDING_TYPE.SERVICE: return BUILDING_TYPE.LOGISTICS;
            case BUILDING_TYPE.LOGISTICS: return BUILDING_TYPE.PRODUCE;
            case BUILDING_TYPE.PRODUCE: return BUILDING_TYPE.CATERING;
            // Uses the same value as the upstream lookup, so both functions agree that ALL and
            // SPEC have no neighbour.
            default: return BUILDING_TYPE.TYPE_MAX;
        }
    }
    #endregion
}
