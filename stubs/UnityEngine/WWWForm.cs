// Stand-in for UnityEngine.WWWForm: a form's binary fields, kept by field name so that the
// Facebook stand-in can read the bytes that an upload would send.
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        public Dictionary<string, byte[]> m_BinaryData = new Dictionary<string, byte[]>();
        public Dictionary<string, string> m_FileNames = new Dictionary<string, string>();

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            m_BinaryData[fieldName] = contents;
            m_FileNames[fieldName] = fileName;
        }
    }
}
