//--------------------------------------------------------------
//
// tk2dClippedController
// [tk2dClippedController.cs]
//	同じオブジェクトのtk2dクリップスプライトを操作するラッパー(スプライトの操作はtk2dSpriteControllerと同じ)
//
//--------------------------------------------------------------
public class tk2dClippedController : tk2dSpriteController
{
}
