// Stands in for Unity's UnityEngine.Component and UnityEngine.Behaviour.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject == null ? null : mGameObject.transform; }
        }

        public override string name
        {
            get { return mGameObject == null ? base.name : mGameObject.name; }
            set
            {
                if (mGameObject == null)
                    base.name = value;
                else
                    mGameObject.name = value;
            }
        }

        public AudioSource audio
        {
            get { return mGameObject.audio; }
        }

        public Collider collider
        {
            get { return mGameObject.collider; }
        }

        public Renderer renderer
        {
            get { return mGameObject.renderer; }
        }

        public T GetComponent<T>() where T : Component
        {
            return mGameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return mGameObject.GetComponentInChildren<T>();
        }

        public void SendMessage(string methodName)
        {
            mGameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            mGameObject.SendMessage(methodName, value);
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            mGameObject.SendMessageUpwards(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null)
                    Engine.EnabledChanged(mb);
            }
        }
    }
}
