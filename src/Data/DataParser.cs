/*
 * Declares shared enumerations: radio handshake, read and write step states in old and new
 * variants, parse result codes, transfer direction, and sub-audio type.
 */
using System.Windows.Forms;

namespace CPS_NoneDisplay.Data
{
    /// <summary>
    /// 写频、读频、握手状态
    /// </summary>
    public enum STATE
    {
        /// <summary>
        /// Values are implicit, starting at 0 here and rising by one, so inserting members shifts
        /// every later value.
        /// </summary>
        STATE_HANDSHAKE1,
        STATE_HANDSHAKE2,
        STATE_HANDSHAKE3,
        STATE_OLD_HANDSHAKE4,
        STATE_OLD_HANDSHAKE5,
        STATE_NEW_HANDSHAKE4,
        STATE_NEW_HANDSHAKE5,
        STATE_OLD_READ1,
        STATE_OLD_READ2,
        STATE_OLD_READ3,
        STATE_OLD_READ4,
        STATE_NEW_READ1,
        STATE_NEW_READ2,
        STATE_NEW_READ3,
        STATE_NEW_READ4,
        STATE_OLD_WRITE1,
        STATE_OLD_WRITE2,
        STATE_OLD_WRITE3,
        STATE_OLD_WRITE4,
        STATE_NEW_WRITE1,
        STATE_NEW_WRITE2,
        STATE_NEW_WRITE3,
        STATE_NEW_WRITE4
    }
    /// <summary>
    /// 解析结果
    /// </summary>
    public enum RESULT_STATE
    {
        /// <summary>
        /// SUCCESS is 0, the enum's default value.
        /// </summary>
        SUCCESS,//成功
        ILLEGAL_DATA,//非法数据
        ILLEAGE_MODEL,//型号错误
        ILLEAGE_PWD,//开机密码错误
        FAIL,//写失败
        ILLEAGE_FREDBAND,//频段不匹配
        CHECK_ERROR//校验错误
    }
    /// <summary>
    /// 信道数据当前操作类型：读频、写频
    /// </summary>
    public enum WRIFREQ_DIR
    {
        DIR_READ,
        DIR_WRITE
    }
    /// <summary>
    /// No modifier, so internal.
    /// </summary>
    enum SUBAUDIO_TYPE
    {
        CTCSS,//普通亚音
        CDCSS//数字亚音码
    }
}
