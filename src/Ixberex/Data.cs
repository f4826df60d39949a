using LitJson;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A dirty mark shared by the pieces of one save.
    /// </summary>
    public class DataDirtyRecorder
    {
        public bool isDirty;
    }

    /// <summary>
    /// A piece of saved data that marks its recorder when it changes. Only public fields are
    /// saved, so the recorder stays out of the save.
    /// </summary>
    public class DataDirtyHandler
    {
        protected internal DataDirtyRecorder m_Recorder;

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_Recorder = recorder;
        }

        public void SetDataDirty()
        {
            if (m_Recorder != null)
            {
                m_Recorder.isDirty = true;
            }
        }
    }

    /// <summary>
    /// The root of a save.
    /// </summary>
    public class IDataClass : DataDirtyHandler
    {
        public virtual void InitWithEmptyData()
        {
        }

        public virtual void OnDataLoadFinish()
        {
        }
    }

    /// <summary>
    /// Loads T from PlayerPrefs (JSON under the type's name) and saves it back when marked dirty.
    /// </summary>
    public class DataClassHandler<T> where T : IDataClass, new()
    {
        public static T data;

        protected void Load()
        {
            string json = PlayerPrefs.GetString(typeof(T).Name, "");
            if (string.IsNullOrEmpty(json))
            {
                data = new T();
                data.InitWithEmptyData();
            }
            else
            {
                data = JsonMapper.ToObject<T>(json);
            }
            data.OnDataLoadFinish();
        }

        // Checked once a frame.
        protected void EnableAutoSave()
        {
            UniRx.Observable.EveryUpdate().Subscribe(frame => Save());
        }

        private void Save()
        {
            DataDirtyRecorder recorder = data.m_Recorder;
            if (recorder == null || !recorder.isDirty)
            {
                return;
            }
            PlayerPrefs.SetString(typeof(T).Name, JsonMapper.ToJson(data));
            PlayerPrefs.Save();
            recorder.isDirty = false;
        }
    }
}
