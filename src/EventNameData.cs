/// <summary>
/// 事件名称，各统计SDK按其语言取用
/// </summary>
public class EventNameData
{
    public string eventName_en;
    public string eventName_ch;
}
