// Stand-in for the platform's SDK (namespaces Evvavo and Evvavo.Public), which loads object types:
// only the members that this project calls. The attributes hold their values and nothing more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Evvavo.Public;
using UnityEngine;

namespace Evvavo.Public
{
    public class EvvavoObject : MonoBehaviour
    {
    }

    public abstract class LabelAttribute(string label, string zhCN, string koKR, string ruRU) : Attribute
    {
        public readonly string Label = label, ZhCN = zhCN, KoKR = koKR, RuRU = ruRU;
    }

    public class VariableAttribute(string label, string zhCN = null, string koKR = null, string ruRU = null) : LabelAttribute(label, zhCN, koKR, ruRU);

    public class CheckerAttribute(string label, string zhCN = null, string koKR = null, string ruRU = null) : LabelAttribute(label, zhCN, koKR, ruRU);

    public class ActionAttribute(string label, string zhCN = null, string koKR = null, string ruRU = null) : LabelAttribute(label, zhCN, koKR, ruRU);

    public class ArgsFormatAttribute(string label, string zhCN = null, string koKR = null, string ruRU = null) : LabelAttribute(label, zhCN, koKR, ruRU);

    public class EventCustomSenderAttribute(string label, string zhCN = null, string koKR = null, string ruRU = null) : LabelAttribute(label, zhCN, koKR, ruRU);

    public class LogicEventAttribute(string label, string zhCN = null, string koKR = null, string ruRU = null) : LabelAttribute(label, zhCN, koKR, ruRU);

    public class CheckerGroupAttribute(string name) : Attribute
    {
        public readonly string Name = name;
    }

    public class ActionGroupAttribute(string name) : Attribute
    {
        public readonly string Name = name;
    }

    public class SourceTypeContainerAttribute(Type type) : Attribute
    {
        public readonly Type Type = type;
    }

    public class IgnoreLogicEditorGetterAttribute : Attribute
    {
    }
}

namespace Evvavo
{
    public abstract class Wrapper
    {
        protected Wrapper(GameObject gameObject)
        {
        }
    }

    /// <summary>Lists an object's named parts; the platform's object builder fills it.</summary>
    public class EvvavoObjectDescriptor : MonoBehaviour
    {
        public class Entry
        {
            public string Name;
            public Component Component;
        }

        public List<Entry> Components = new List<Entry>();
    }

    public static class DynamicValueDictionary
    {
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public static void Set(string key, object value) => Values[key] = value;

        internal static bool TryGet(string key, out object value) => Values.TryGetValue(key, out value);
    }

    public static class Validation
    {
        /// <summary>
        /// True for a value of the type, a DynamicValueDictionary key of such a value, an enum
        /// member's name, or a number or invariant-culture numeric text that converts.
        /// </summary>
        public static bool ValidateAndConvert(object value, Type type, out object converted)
        {
            converted = value;
            if (type.IsInstanceOfType(value))
            {
                return true;
            }
            if (value is string text && DynamicValueDictionary.TryGet(text, out converted) && type.IsInstanceOfType(converted))
            {
                return true;
            }
            converted = null;
            if (type.IsEnum)
            {
                var isName = value is string name && Enum.IsDefined(type, name);
                converted = isName ? Enum.Parse(type, (string)value) : null;
                return isName;
            }
            try
            {
                converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (SystemException)
            {
                return false;
            }
        }
    }

    public static class TypeValidationUtils
    {
        public static string GetSetterValidateError(object target, object value, string propertyName) =>
            $"{target.GetType().Name}.{propertyName}: the value '{value}' does not convert";

        public static string GetMethodValidateError(object target, object value, string methodName, int argumentIndex) =>
            $"{target.GetType().Name}.{methodName}: argument {argumentIndex}, the value '{value}' does not convert";
    }

    public static class DebugUtils
    {
        public static T ExecuteFunctionWithTryCatch<T>(Func<T> function, GameObject gameObject)
        {
            try
            {
                return function();
            }
            catch (Exception exception)
            {
                Log(exception, gameObject);
                return default;
            }
        }

        public static void ExecuteActionWithTryCatch(System.Action action, GameObject gameObject) =>
            ExecuteFunctionWithTryCatch(() => { action(); return true; }, gameObject);

        public static Coroutine StartCoroutineWithTryCatch(IEnumerator routine, GameObject gameObject) =>
            gameObject.GetComponent<MonoBehaviour>().StartCoroutine(WithTryCatch(routine, gameObject));

        private static IEnumerator WithTryCatch(IEnumerator routine, GameObject gameObject)
        {
            while (true)
            {
                bool stepped;
                try
                {
                    stepped = routine.MoveNext();
                }
                catch (Exception exception)
                {
                    Log(exception, gameObject);
                    yield break;
                }
                if (!stepped)
                {
                    yield break;
                }
                yield return routine.Current;
            }
        }

        private static void Log(Exception exception, GameObject gameObject) => Debug.LogError($"{gameObject.name}: {exception}");
    }
}
