/*
 * Imitates the Unity and Android calls the project makes, keeping all components in one static
 * list and resuming coroutines only when RunFrame is called.
 */
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

/****
 * Unityエンジンと Android端末の stand-in (本物ではない)
 * プロジェクトが呼ぶメンバーだけ持つ。何も描画せず、端末とも通信しない
 ****/

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> components = new List<Object>();

        /// <summary>
        /// Returns the first matching component ever added, because the list is never pruned; Unity
        /// searches only loaded, active objects.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class MonoBehaviour : Object
    {
        private static readonly Stopwatch clock = Stopwatch.StartNew();

        private static List<(IEnumerator routine, double resumeAt)> routines = new List<(IEnumerator, double)>();

        //最初のyieldまで実行する
        public void StartCoroutine(IEnumerator routine)
        {
            Step(routine);
        }

        //1フレーム進める: 待ちが終わったコルーチンを再開
        public static void RunFrame()
        {
            var waiting = routines;
            routines = new List<(IEnumerator, double)>();
            foreach (var r in waiting)
            {
                if (clock.Elapsed.TotalSeconds >= r.resumeAt) Step(r.routine);
                else routines.Add(r);
            }
        }

        private static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                //0やnullは次のフレームまで、WaitForSecondsは実時間で待つ
                var wait = routine.Current as WaitForSeconds;
                // The wait is measured in real time from the stopwatch, not in Unity's scaled game
                // time.
                routines.Add((routine, clock.Elapsed.TotalSeconds + (wait?.seconds ?? 0)));
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class GameObject
    {
        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Unlike Unity, the component is not attached to this GameObject; it only joins the static
        /// list.
        /// </summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            Object.components.Add(component);
            return component;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "CaptureScreenShot");

        //描画しないので、空白のPNG (640x360) を書く
        public static void CaptureScreenshot(string filename)
        {
            string path = persistentDataPath + filename;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAoAAAAFoAQAAAADvSXf8AAAAMklEQVR42u3BAQ0AAADCoPdP7ewBFAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA3cegAATDOVLsAAAAASUVORK5CYII="));
        }
    }

    public class Texture2D
    {
        public int width { get; private set; }

        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        //PNGのヘッダーから幅と高さだけ読む (画素はデコードしない)
        public void LoadImage(byte[] data)
        {
            width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
            height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
        }
    }

    //Javaの呼び出しをログに書き、新しいハンドルを返す
    public class AndroidJavaObject : IDisposable
    {
        private readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Any T other than AndroidJavaObject throws InvalidCastException, whereas Unity converts
        /// the Java field's value.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log(className + "." + fieldName);
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return (T)(object)new AndroidJavaObject(className + "." + methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Call<T>(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log(className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is string[] items ? "[" + string.Join(", ", items) + "]" : a?.ToString() ?? "null")) + ")");
        }

        public override string ToString()
        {
            return className;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class RawImage : MonoBehaviour
    {
        public Texture2D texture;
    }
}

namespace UnityEngine.SocialPlatforms
{
}
