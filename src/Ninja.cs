using UnityEngine;

/// <summary>
/// Character definition; the id is used directly as an index into the unlock array.
/// </summary>
public class Ninja {

	// 角色编号，应该是连续自增的int
	public int id;
	// 角色名字，如“Neji”
	public string name;
	// 购买价格，免费角色为0
	public int cost;
	// 武器编号，0为手里剑，1为矿石
	public int weapon;
	// 性别，0为男，1为女
	public int gender;

}
