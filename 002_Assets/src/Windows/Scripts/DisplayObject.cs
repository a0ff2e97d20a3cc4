// 地图上显示对象的类型 (DisplayPixesObject.mObjectType 的值, 同 InterGhost.mType)
public class DisplayObject
{
	public static class ObjectType
	{
		public const int OBJECT_PLAYER = 501;
	}
}
