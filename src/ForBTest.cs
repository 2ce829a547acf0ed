using UnityEngine;

public class ForBTest : MonoBehaviour {

	/// <summary>
	/// 出现的甩白机关以及对地形的修改，封装在IBtest接口里
	/// bounce应该是双飞流水的那个机关
	/// 然后把IBtest接口的monobehaviour绑定到change数组里
	/// 就可以实现地面变白
	/// </summary>
	public GameObject bounce;	// The bounce.
	public MonoBehaviour[] changes; //Monobehaviour to change,并绑定IBtest接口的monebehavior

	public void ShowBounce() {
		bounce.Active(true);
		if (changes != null) {
			for (int i = 0; i < changes.Length; i++) {
				((IBTest)changes[i]).ChangeForBTest();
			}
		}
	}
}
