using UnityEngine;

/// <summary>
/// #AI的動作階段
/// #在InitAction註冊
/// #在AutoDecision決定行動
/// #在UpdateAction進行行動
/// #在Damageable會受到傷害時執行SpecificActions
/// </summary>
public class Jonathan : PlayerControl
{

}
