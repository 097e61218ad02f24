using UnityEngine;


/// <summary>
/// CATERING to LAND_ASSET are 1 to 5; getBuildingInfobyNum uses these values as the thousands digit
/// of a building number.
/// </summary>
public enum BUILDING_TYPE{
	NULL = 0X0,
	CATERING,			//餐饮类
	SERVICE,			//服务类
	LOGISTICS,			//物流类
	PRODUCE,			//生产类
	LAND_ASSET,		//地产
	SPEC = LAND_ASSET,
	ALL,				// any type; also the type of buildings.land, the bare land
	NONE = ALL,			// the bare land entry (buildings.land)
	TYPE_MAX
}



public class buildingInfo{
	public static int landPriceBase = 50;
	public int number;//编号**
	public BUILDING_TYPE type;//建筑类别**
	public string modal;	//模型**
	public string icon;		//图标**
	public string	name;	//名称**
	public bool isEnable;	//可现实..
	public int[] cost;		//价格 -->[0]基本价格  [1]-[4]升级价格*
	public int[] skillPts;	//技能值 --> [0]基本技能值 [1]-[4]升级技能值*
	/// <summary>
	/// Each array is indexed by level: slot 0 holds the base value and slots 1 to 4 hold the
	/// upgrade values.
	/// </summary>
	public int[] profit;	//收益 --> [0]基本收益  [1]-[4]升级收益_1-100*  = 遊戲資訊顯示（房地產類-只有0項目）
	public int[] spend;		//支出 -->[0]基本支出  [1]-[4]升级支出_1-100*	**
	public string desc;		//文字描述*
	public static string[] typeName = new string[]{"無", "餐飲類", "服務類", "物流類", "生產類", "不動產類"}; //类别名称.

	public buildingInfo(){
		cost = new int[5];
		skillPts = new int[5];
		profit = new int[5];
		spend = new int[5];
	}

	/// <summary>
	/// Integer math, so the division truncates. Example: profit 10, cost 500, spend 20 gives
	/// 10*500*4/100 - 20 = 180.
	/// </summary>
	public int baseIncome(){//基礎profit 0 * 基礎cost 0 / 100 對於土地來說*4 /100 - 土地就交税
		return profit[0] * cost[0] * 4 / 100 - spend[0] ; //土地就交税，buildings交租
	}

	public static buildingInfo getBuildingInfobyNum(int num){
		// Number 1003 maps to catering index 2. Exact thousands such as 2000 fall outside every
		// range and return null.
		if (num > 1000 && num < 2000){
			return buildings.buildingsCatering[num - (int)BUILDING_TYPE.CATERING * 1000 - 1];
		}else if(num > 2000 && num < 3000){
			return buildings.buildingsService[num - (int)BUILDING_TYPE.SERVICE * 1000 - 1];
		}else if(num > 3000 && num < 4000){
			return buildings.buildingsLogistics[num - (int)BUILDING_TYPE.LOGISTICS * 1000 - 1];
		}else if(num > 4000 && num < 5000){
			return buildings.buildingsProduce[num - (int)BUILDING_TYPE.PRODUCE * 1000 - 1];
		}else if(num > 5000 && num < 6000){
			return buildings.buildingsSpecial[num - (int)BUILDING_TYPE.LAND_ASSET * 1000 - 1];
		}else{
			return null;
		}
	}
}
