/*
 * Declares a delegate type for handlers that take one int.
 */
using DevComponents.DotNetBar;
using System.Resources;

namespace CPS_NoneDisplay
{
    public delegate void ChangeTextHandler(int str);
}
