/*
 * Loads an XML file and reads text values from it through a current node. The file path is the
 * hosting application's physical path when running under ASP.NET, otherwise the AppDomain base
 * directory, with FP appended by plain string concatenation. Callers construct the reader, call
 * OpenConfigFile, then position the current node with FindSection or GetNextNode before GetValue
 * reads a child's text from it.
 */
using System;
using System.Xml;

namespace IOSRCommon
{
    #region CFileConfigReader

    public class CFileConfigReader
    {
        string ConfigPath = "";
        /// <summary>
        /// Current node shared by FindSection, GetNextNode and GetValue; it stays null until
        /// FindSection or GetNextNode succeeds.
        /// </summary>
        XmlNode Section = null;
        XmlDocument xmlDoc = null;

        public CFileConfigReader(String FP, CConfig MainConfig)
        {
            if (System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath != null)
                ConfigPath = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath+FP;
            else
                ConfigPath = System.AppDomain.CurrentDomain.BaseDirectory+FP;
        }

        public void OpenConfigFile()
        {
            try
            {
                using (XmlTextReader xmlReader = new XmlTextReader(ConfigPath))
                {
                    xmlReader.WhitespaceHandling = WhitespaceHandling.None;
                    this.xmlDoc = new XmlDocument();
                    this.xmlDoc.Load(xmlReader);
                }
            }
            catch (Exception EErrorInfo)
            {
                CWebException WebException = new CWebException(EErrorInfo.Message);
                throw WebException;
            }
        }

        public Boolean FindSection(String SectionName, Boolean bRoot)
        {
            try
            {
                // With bRoot false the search starts from the current node, so repeated calls
                // descend one level at a time. After a failed lookup Section is null, so such a
                // call lands in the catch and returns false.
                if (bRoot)
                    Section = this.xmlDoc.DocumentElement.SelectSingleNode(SectionName);
                else
                    Section = Section.SelectSingleNode(SectionName);
                
                if (Section == null)
                {
                    return false;
                }
                else
                    return true;

            }
            catch (Exception)
            {
                return false;
            }
        }

        public int GetNodesCount(String SectionName, Boolean bRoot)
        {
            XmlNodeList ListSection;
            XmlElement xmlRoot = this.xmlDoc.DocumentElement;
            ListSection = xmlRoot.SelectNodes(SectionName);
            if (ListSection == null)
                return -1;
            else
                return ListSection.Count;
        }

        public Boolean GetNextNode(String SectionName, int iNode)
        {
            XmlNodeList ListSection;
            XmlElement xmlRoot = this.xmlDoc.DocumentElement;
            ListSection = xmlRoot.SelectNodes(SectionName);
            // Matches are always taken under the document element and iNode is zero-based. With 3
            // matches, 0 to 2 succeed and 3 returns false, leaving Section as it was.
            if (ListSection == null || ListSection.Count <= iNode)
                return false;
            else
            {
                Section = ListSection[iNode];
                return true;
            }
        }
        public string GetValue(String Key)
        {
            try
            {
                // A missing child makes SelectSingleNode return null, and the resulting exception
                // becomes an empty string, so a missing key and an empty value read alike.
                String Value = Section.SelectSingleNode(Key).InnerText;
                return Value;
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
    #endregion CFileConfigReader
}
