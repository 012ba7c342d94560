/// <summary>
/// スローインの演出：キックオフの演出と同じく少しの間表示して自分で消える
/// MainGameManagerはクォーター終了等の前に消えるのを待っている
/// </summary>
public class ThrowInEffect : KickOffEffect
{
}
