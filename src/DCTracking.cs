/*
 * Calls the Java class com.dataeye.tracking.DCTracking through Unity's Android bridge;
 * setEffectPoint passes an effect point id and its parameters to its static method.
 */
using System.Collections.Generic;

using UnityEngine;

/**
 * DCTracking SDK的API的封装类.
 */
public class DCTracking
{
    /*
     * AI JAVA类名.
     */
    private static string JAVA_CLASS = "com.dataeye.tracking.DCTracking";

    /*
     * AI JAVA对象.
     */
    private static AndroidJavaObject task = new AndroidJavaClass(JAVA_CLASS);

    /*
     * 设置效果点，带效果点连接参数.
     * @param dictionary - 数据字典，key为效果点定义中Para参数的“参数”字段，Value为对应的值
     */
    public static void setEffectPoint(string pointId, Dictionary<string, string> dictionary)
    {
        // A null id returns without calling Java.
        if (pointId == null)
        {
            return;
        }
        // The converted map is disposed once the call returns.
        using (var jo = DCEvent.dicToMap(dictionary))
        {
            task.CallStatic("setEffectPoint", new object[]{pointId,jo});
        }
    }
}
