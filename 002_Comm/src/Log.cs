namespace Comm
{
    /// <summary>
    /// 刷卡机日志对象事件类型-表格形式
    /// </summary>
    public delegate void TableLogBufferAddLogEvent(Tables.DLog dlog, string flag);

    /// <summary>
    /// 刷卡机日志对象事件类型-文本形式
    /// </summary>
    public delegate void TxtLogBufferAddLogEvent(string logtxt);
}
