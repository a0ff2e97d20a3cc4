// 接收 InterClientEvent 的显示端基类 (DisplayRecver 在构造时订阅, DestroyTheEnd 时退订)
public class BasicRecver
{
}
