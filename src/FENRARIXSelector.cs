/*
 * Looks up a method name on a target object once, then invokes it by reflection with either no
 * argument or one.
 */
using System.Reflection;

/// <summary>
/// method 구해주는 클래스.
/// SelectorProtocol 과 다르게 딜리게이터를 활용하지않음.
/// </summary>
public class FENRARIXSelector
{
    private MethodInfo method;
    private object target;
    public FENRARIXSelector(object target, string func)
    {
        this.target = target;
        method = target.GetType().GetMethod(func, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
    }

    public void performSelector(object parameter = null)
    {
        // A null parameter is treated as a call with no arguments.
        if (parameter == null)
            method.Invoke(target, null);
        else
            method.Invoke(target, new object[] { parameter });
    }
}
