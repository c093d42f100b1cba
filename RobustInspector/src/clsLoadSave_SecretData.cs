/*
 * Loads and saves a ClsLicense with BinaryFormatter in RobustData.config beside the executable.
 * fnLoad deserializes the file when it exists and otherwise resets the caller's object. fnSave
 * overwrites the file. Both methods return 0 in every case.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


namespace RobustInspector
{
    public class clsLoadSave_SecretData
    {
        /// <summary>
        /// Starts with a backslash because it is appended directly to Application.StartupPath.
        /// </summary>
        private string m_sFileName = @"\RobustData.config";

        //読み込みを許可する型をライセンスデータに限定する
        private sealed class LicenseBinder : SerializationBinder
        {
            /// <summary>
            /// Accepts only the ClsLicense type name. Any other type in the stream makes
            /// deserialization throw SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(ClsLicense).FullName)
                {
                    return typeof(ClsLicense);
                }
                throw new SerializationException("Unexpected type: " + typeName);
            }
        }

        /// <summary>
        /// Exceptions from opening the file or deserializing it reach the caller. When the file is
        /// missing, cData must already reference an object, because it is reset in place.
        /// </summary>
        public int fnLoad(ref ClsLicense cData)
        {
            string sFileName;

            sFileName = Application.StartupPath + m_sFileName;
            if (File.Exists(sFileName))
            {
                //オブジェクトのデシリアライズ

                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new LicenseBinder();
                FileStream fs = new FileStream(sFileName, FileMode.Open);
                cData = (ClsLicense)formatter.Deserialize(fs);
                fs.Close();
            }
            else
            {
                cData.fnInitialization();
            }
            return 0;
        }

        public int fnSave(ClsLicense _cData)
        {
            try
            {
                string sFileName;
                sFileName = Application.StartupPath + m_sFileName;

                //オブジェクタのシリアライズ

                BinaryFormatter formatter = new BinaryFormatter();
                // FileMode.Create replaces any existing file. A failure here or in Serialize is
                // reported through the message box, and the method still returns 0.
                FileStream fs = new FileStream(sFileName, FileMode.Create);
                formatter.Serialize(fs, _cData);
                fs.Close();

            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("パラメータのセーブに失敗しました。", "エラー");
            }
            return 0;
        }



    }
}
