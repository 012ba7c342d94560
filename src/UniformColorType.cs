//--------------------------------------------------------------
//
// UniformColorType
// [UniformColorType.cs]
//	ユニフォームの色の系統 (the numbers of UniformListManager's colour type lists)
//
//--------------------------------------------------------------
public enum UniformColorType
{
	White,		// 白系
	Black,		// 黒系
	Red,		// 赤系
	Blue,		// 青系
	Green,		// 緑系
	Yellow,		// 黄色系
	Pink,		// 桃系
	Orange,		// オレンジ系
	Gray,		// グレー系
	Purple,		// 紫系
}
