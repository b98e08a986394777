/*
 * Wraps interop structs in classes with property access for managed code. Each class keeps one
 * struct value in m_Data and exposes its fields as properties. It converts to and from the struct
 * through a getter returning m_Data, and through a Set method or constructor that copies field by
 * field. EdiExportData also packs arrays of EdiValue, EdiPoint and EdiData into single blocks of
 * COM task memory referenced from its struct, and unpacks them again on every read, so each
 * pointer must stay paired with its count. Default constructors fill strings with empty text, and
 * some also store Marshal.SizeOf of the struct in its size field.
 */
using System;
using System.Web;
using System.Runtime.InteropServices;

namespace IOSRCommon
{
    #region IOSRFullErrorData
    public class IOSRFullErrorData
    {
        private IOSRFullErrorDataStc m_Data;

        public IOSRFullErrorData()
        {
            // Only this constructor computes the size. The struct-taking constructor takes m_iSize
            // from its argument through SetIOSRFullErrorData.
            m_Data.m_iSize = Marshal.SizeOf(m_Data);
            m_Data.m_iRetCode = 0;
            m_Data.m_csMessage = "";
            m_Data.m_csExplanation = "";
            m_Data.m_csStack = "";
        }

        public IOSRFullErrorData(IOSRFullErrorDataStc Data)
        {
            SetIOSRFullErrorData(Data);
        }

        public int iRetCode
        {
            get { return m_Data.m_iRetCode; }
            set { m_Data.m_iRetCode = value; }
        }

        public string csMessage
        {
            get 
            {
                return m_Data.m_csMessage;
            }
            set 
            {
                // The setters trim leading and trailing whitespace and throw on null, while
                // SetIOSRFullErrorData stores strings untrimmed.
                m_Data.m_csMessage = value.Trim();
            }
        }

        public string csExplanation
        {
            get
            {
                return m_Data.m_csExplanation;
            }
            set
            {
                m_Data.m_csExplanation = value.Trim();
            }
        }

        public string csStack
        {
            get
            {
                return m_Data.m_csStack;
            }
            set
            {
                m_Data.m_csStack = value.Trim();
            }
        }

        public IOSRFullErrorDataStc GetIOSRFullErrorDataStc()
        {
            return m_Data;
        }

        /// <summary>
        /// Copies every field, and each null string becomes empty text. Together with the trimming
        /// setters and the default constructor, this means the three string getters never return
        /// null.
        /// </summary>
        public void SetIOSRFullErrorData(IOSRFullErrorDataStc Data)
        {
            m_Data.m_iSize = Data.m_iSize;
            m_Data.m_iRetCode = Data.m_iRetCode;
            if(Data.m_csMessage != null)
                m_Data.m_csMessage = Data.m_csMessage;
            else
                m_Data.m_csMessage = "";
            if(Data.m_csExplanation != null)
                m_Data.m_csExplanation = Data.m_csExplanation;
            else
                m_Data.m_csExplanation = "";
            if (Data.m_csStack != null)
                m_Data.m_csStack = Data.m_csStack;
            else
                m_Data.m_csStack = "";
        }
        public void FromOsrodek()
        {
        }
    }
    #endregion IOSRFullErrorData

    #region EdiINetVertex
    public class EdiINetVertex
    {
        private EdiINetVertexStc m_Data;

        public EdiINetVertex()
        {
            m_Data.dfH = 0.0;
            m_Data.dfX = 0.0;
            m_Data.dfY = 0.0;
            m_Data.iStatus = 0;
            // Only this constructor computes iSize; SetEdiINetVertex copies it from the source
            // struct instead.
            m_Data.iSize = Marshal.SizeOf(m_Data);
        }

        public EdiINetVertex(EdiINetVertexStc point)
        {
            SetEdiINetVertex(point);
        }

        public double dfX
        {
            get
            {
                return m_Data.dfX;
            }
            set
            {
                m_Data.dfX = value;
            }
        }

        public double dfY
        {
            get
            {
                return m_Data.dfY;
            }
            set
            {
                m_Data.dfY = value;
            }
        }

        public double dfH
        {
            get
            {
                return m_Data.dfH;
            }
            set
            {
                m_Data.dfH = value;
            }
        }

        public int iStatus
        {
            get
            {
                return m_Data.iStatus;
            }
            set
            {
                m_Data.iStatus = value;
            }
        }

        public void SetEdiINetVertex(EdiINetVertexStc point)
        {
            m_Data.iSize = point.iSize;
            m_Data.dfX = point.dfX;
            m_Data.dfY = point.dfY;
            m_Data.dfH = point.dfH;
            m_Data.iStatus = point.iStatus;
        }

        public EdiINetVertexStc GetEdiINetVertexStc()
        {
            return m_Data;
        }

        public override String ToString()
        {
            // For status 1 and coordinates 10.5, 20, 3 this yields "Status: 1 10.5, 20, 3" plus a
            // newline. The numbers use the current culture's format, so a decimal comma may
            // appear.
            String ToConvert = "Status: " + iStatus.ToString();
            ToConvert += " " + dfX.ToString() + ", " + dfY.ToString() + ", " + dfH.ToString() + "\n";
            return ToConvert;
        }
    }
    #endregion EdiINetVertex

    #region EdiPoint
    public class EdiPoint
    {
        private EdiPointStc m_Data;

        public EdiPoint()
        {
            m_Data.m_dfH = 0.0;
            m_Data.m_dfX = 0.0;
            m_Data.m_dfY = 0.0;
            m_Data.m_csIdentifier = "";
            m_Data.m_csStatus = "";
        }

        public EdiPoint(EdiPointStc Data)
        {
            SetEdiPoint(Data);
        }

        public string csIdentifier
        {
            get
            {
                return m_Data.m_csIdentifier;
            }
            set
            {
                m_Data.m_csIdentifier = value;
            }
        }

        public string csStatus
        {
            get
            {
                return m_Data.m_csStatus;
            }
            set
            {
                m_Data.m_csStatus = value;
            }
        }

        public double dfX
        {
            get
            {
                return m_Data.m_dfX;
            }
            set
            {
                m_Data.m_dfX = value;
            }
        }

        public double dfY
        {
            get
            {
                return m_Data.m_dfY;
            }
            set
            {
                m_Data.m_dfY = value;
            }
        }

        public double dfH
        {
            get
            {
                return m_Data.m_dfH;
            }
            set
            {
                m_Data.m_dfH = value;
            }
        }

        public EdiPointStc GetEdiPointStc()
        {
            return m_Data;
        }

        /// <summary>
        /// Strings are copied as given, so nulls from the struct stay null; ToString then prints
        /// them as empty text.
        /// </summary>
        public void SetEdiPoint(EdiPointStc point)
        {
            m_Data.m_dfH = point.m_dfH;
            m_Data.m_dfX = point.m_dfX;
            m_Data.m_dfY = point.m_dfY;
            m_Data.m_csIdentifier = point.m_csIdentifier;
            m_Data.m_csStatus = point.m_csStatus;
        }

        public override String ToString()
        {
            // For identifier P1, status A and point 1, 2, 3 this yields "Identifier: P1 Status: A
            // (1, 2, 3)" plus a newline.
            String ToConvert = "Identifier: " + csIdentifier + " Status: " + csStatus + " (" + dfX.ToString() + ", " + dfY.ToString() + ", " + dfH.ToString() + ")\n";
            return ToConvert;
        }
    }
    #endregion EdiPoint

    #region EdiValue
    public class EdiValue
    {
        private EdiValueStc m_Data;

        public EdiValue()
        {
            m_Data.m_csValue = "";
        }

        public EdiValue(EdiValueStc Data)
        {
            SetEdiValue(Data);
        }

        /// <summary>
        /// Returns the struct itself rather than a wrapper; the DataArr setter of EdiExportData
        /// calls it to marshal each element.
        /// </summary>
        public EdiValueStc GetEdiValue()
        {
            return m_Data;
        }

        public void SetEdiValue(EdiValueStc Data)
        {
            // Copies only the string; a null is kept and prints as empty in ToString.
            m_Data.m_csValue = Data.m_csValue;
        }

        public string csValue
        {
            get
            {
                return m_Data.m_csValue;
            }
            set
            {
                m_Data.m_csValue = value;
            }
        }

        public override String ToString()
        {
            // The appended newline lets EdiExportData.ToLog concatenate elements one per line.
            String ToConvert = csValue + "\n";
            return ToConvert;
        }
    }
    #endregion EdiValue

    #region EdiExportData
    public class EdiExportData
    {
        /// <summary>
        /// Each pointer in m_Data is paired with a count. The array getters trust both, reading
        /// count consecutive structs starting at the pointer.
        /// </summary>
        private EdiExportDataStc m_Data;

        public EdiExportData()
        {
            // The default state has zero pointers and zero counts, which the array getters read as
            // null arrays.
            m_Data.m_iSize = Marshal.SizeOf(m_Data);
            m_Data.m_iExpDataCode = 0;
            m_Data.m_csKERG = "";
            m_Data.m_csPath = "";
            m_Data.m_pData = IntPtr.Zero;
            m_Data.m_iNoData = 0;
            m_Data.m_pPointArr = IntPtr.Zero;
            m_Data.m_iNoPoint = 0;
            m_Data.m_csFileName = "";
            m_Data.m_pAddDataArr = IntPtr.Zero;
            m_Data.m_iNoAddData = 0;
        }

        public EdiExportData(EdiExportDataStc Data)
        {
            SetEdiExportData(Data);
        }

        /// <summary>
        /// Copies pointers, not the memory they point to, so this wrapper then reads the same
        /// blocks as the source struct. Those blocks must remain allocated for as long as the array
        /// getters or ToLog are used.
        /// </summary>
        public void SetEdiExportData(EdiExportDataStc Data)
        {
            m_Data.m_iExpDataCode = Data.m_iExpDataCode;
            m_Data.m_csKERG = Data.m_csKERG;
            m_Data.m_csPath = Data.m_csPath;
            m_Data.m_csFileName = Data.m_csFileName;
            m_Data.m_pData = Data.m_pData;
            m_Data.m_iNoData = Data.m_iNoData;
            m_Data.m_pPointArr = Data.m_pPointArr;
            m_Data.m_iNoPoint = Data.m_iNoPoint;
            m_Data.m_pAddDataArr = Data.m_pAddDataArr;
            m_Data.m_iNoAddData = Data.m_iNoAddData;
        }

        /// <summary>
        /// Works only on the struct passed by reference, not on m_Data. Each non-zero pointer is
        /// freed with FreeCoTaskMem, matching the AllocCoTaskMem in the setters, and then zeroed,
        /// so a second call frees nothing. The counts in Data are left unchanged.
        /// </summary>
        public void FreeEdiExportDataStc(ref EdiExportDataStc Data)
        {
            if (Data.m_pAddDataArr != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(Data.m_pAddDataArr);
                Data.m_pAddDataArr = IntPtr.Zero;
            }
            if (Data.m_pData != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(Data.m_pData);
                Data.m_pData = IntPtr.Zero;
            }
            if (Data.m_pPointArr != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(Data.m_pPointArr);
                Data.m_pPointArr = IntPtr.Zero;
            }
        }

        public int iExpDataCode
        {
            get
            {
                return m_Data.m_iExpDataCode;
            }
            set
            {
                m_Data.m_iExpDataCode = value;
            }
        }

        public string csKERG
        {
            get
            {
                return m_Data.m_csKERG;
            }
            set
            {
                m_Data.m_csKERG = value;
            }
        }

        public string csPath
        {
            get
            {
                return m_Data.m_csPath;
            }
            set
            {
                m_Data.m_csPath = value;
            }
        }

        public EdiValue[] DataArr
        {
            get
            {
                EdiValue[] dataArr = null;
                if (m_Data.m_iNoData > 0)
                {
                    // Array.Resize on a null reference creates a new array of the given length, so
                    // the result is null when the count is 0 and a filled array otherwise.
                    Array.Resize(ref dataArr, m_Data.m_iNoData);
                    // Walks the block as consecutive structs: element i starts at the pointer plus
                    // i times the element's marshalled size. With a size of 8, element 2 starts at
                    // offset 16.
                    long itPPData = m_Data.m_pData.ToInt64();
                    for (int i = 0; i < m_Data.m_iNoData; i++)
                    {
                        // Each read builds new wrappers from the unmanaged data, so changes to a
                        // returned element are not written back. To change the data, assign the
                        // whole array through the setter.
                        EdiValueStc pData = (EdiValueStc)Marshal.PtrToStructure(new IntPtr(itPPData), typeof(EdiValueStc));
                        dataArr[i] = new EdiValue(pData);
                        itPPData += Marshal.SizeOf(pData);
                    }
                }
                return dataArr;
            }
            set
            {
                if (value != null && value.Length > 0)
                {
                    EdiValueStc[] pdataArr = new EdiValueStc[value.Length];
                    // One block is allocated for all elements, and pdataArr[0] is a default
                    // element used only to measure the size. For example, 3 elements of size 8
                    // need 24 bytes.
                    IntPtr pData = Marshal.AllocCoTaskMem(Marshal.SizeOf(pdataArr[0]) * value.Length);
                    long ptrData = pData.ToInt64();

                    for (int i = 0; i < value.Length; i++)
                    {
                        IntPtr conv = new IntPtr(ptrData);
                        // Every element must be non-null, since its struct is fetched here to be
                        // written into the block.
                        pdataArr[i] = value[i].GetEdiValue();
                        // fDeleteOld is false because the freshly allocated block contains no
                        // earlier structures whose contents would need releasing.
                        Marshal.StructureToPtr(pdataArr[i], conv, false);
                        ptrData += Marshal.SizeOf(pdataArr[i]);
                    }
                    m_Data.m_pData = pData;
                    // Pointer and count are set together so that the getter reads exactly
                    // value.Length elements.
                    m_Data.m_iNoData = value.Length;
                }
                else
                {
                    // A null or empty array stores a zero pointer and count 0, which the getter
                    // turns back into null rather than an empty array.
                    m_Data.m_pData = IntPtr.Zero;
                    m_Data.m_iNoData = 0;
                }
            }
        }

        /// <summary>
        /// Uses the same packing scheme as DataArr, with EdiPointStc elements and m_pPointArr and
        /// m_iNoPoint as the pair.
        /// </summary>
        public EdiPoint[] PointArr
        {
            get
            {
                EdiPoint[] pointArr = null;
                if (m_Data.m_iNoPoint > 0)
                {
                    Array.Resize(ref pointArr, m_Data.m_iNoPoint);
                    // Reads m_iNoPoint structs from m_pPointArr in steps of Marshal.SizeOf of
                    // EdiPointStc.
                    long iPPPointArr = m_Data.m_pPointArr.ToInt64();
                    for (int i = 0; i < m_Data.m_iNoPoint; i++)
                    {
                        EdiPointStc pPoint = (EdiPointStc)Marshal.PtrToStructure(new IntPtr(iPPPointArr), typeof(EdiPointStc));
                        pointArr[i] = new EdiPoint(pPoint);
                        iPPPointArr += Marshal.SizeOf(pPoint);
                    }
                }
                return pointArr;
            }
            set
            {
                if (value != null && value.Length > 0)
                {
                    EdiPointStc[] ppointArr = new EdiPointStc[value.Length];
                    IntPtr pPoint = Marshal.AllocCoTaskMem(Marshal.SizeOf(ppointArr[0]) * value.Length);
                    long ptrPoint = pPoint.ToInt64();

                    for (int i = 0; i < value.Length; i++)
                    {
                        IntPtr conv = new IntPtr(ptrPoint);
                        ppointArr[i] = value[i].GetEdiPointStc();
                        // The copy from GetEdiPointStc is written at the current offset, and the
                        // offset then advances by one element size.
                        Marshal.StructureToPtr(ppointArr[i], conv, false);
                        ptrPoint += Marshal.SizeOf(ppointArr[i]);
                    }
                    m_Data.m_pPointArr = pPoint;
                    m_Data.m_iNoPoint = value.Length;
                }
                else
                {
                    m_Data.m_pPointArr = IntPtr.Zero;
                    m_Data.m_iNoPoint = 0;
                }
            }
        }

        public string csFileName
        {
            get
            {
                return m_Data.m_csFileName;
            }
            set
            {
                m_Data.m_csFileName = value;
            }
        }

        /// <summary>
        /// Same packing scheme again, with EdiDataStc elements held in m_pAddDataArr and counted by
        /// m_iNoAddData.
        /// </summary>
        public EdiData[] AddDataArr
        {
            get
            {
                EdiData[] AddData = null;
                if (m_Data.m_iNoAddData > 0)
                {
                    Array.Resize(ref AddData, m_Data.m_iNoAddData);
                    long itPPData = m_Data.m_pAddDataArr.ToInt64();
                    for (int i = 0; i < m_Data.m_iNoAddData; i++)
                    {
                        EdiDataStc pAddData = (EdiDataStc)Marshal.PtrToStructure(new IntPtr(itPPData), typeof(EdiDataStc));
                        AddData[i] = new EdiData(pAddData);
                        itPPData += Marshal.SizeOf(pAddData);
                    }
                }
                return AddData;
            }
            set
            {
                if (value != null && value.Length > 0)
                {
                    EdiDataStc[] pdataArr = new EdiDataStc[value.Length];
                    IntPtr pData = Marshal.AllocCoTaskMem(Marshal.SizeOf(pdataArr[0]) * value.Length);
                    long ptrData = pData.ToInt64();

                    for (int i = 0; i < value.Length; i++)
                    {
                        IntPtr conv = new IntPtr(ptrData);
                        // Every element must be non-null, since its struct is fetched here before
                        // being written.
                        pdataArr[i] = value[i].GetEdiDataStc();
                        Marshal.StructureToPtr(pdataArr[i], conv, false);
                        ptrData += Marshal.SizeOf(pdataArr[i]);
                    }
                    m_Data.m_pAddDataArr = pData;
                    m_Data.m_iNoAddData = value.Length;
                }
                else
                {
                    m_Data.m_pAddDataArr = IntPtr.Zero;
                    m_Data.m_iNoAddData = 0;
                }
            }
        }

        /// <summary>
        /// Builds a multi-line text dump. Reading the array properties unmarshals from the stored
        /// pointers, so they must still point to valid memory when this is called.
        /// </summary>
        public String ToLog()
        {
            String ToConvert = "Code: " + iExpDataCode.ToString() + " Kerg: " + csKERG + "\n";
            ToConvert += "Path: " + csPath + " FileName: " + csFileName;

            ToConvert += "DatatArr: \n";
            // Each array section prints its header even when the array is null, in which case
            // nothing follows it.
            if (this.DataArr != null)
            {
                for (int i = 0; i < this.DataArr.Length; i++)
                {
                    ToConvert += this.DataArr[i].ToString();
                }
            }

            ToConvert += "PointArr: \n";
            if (this.PointArr != null)
            {
                for (int i = 0; i < this.PointArr.Length; i++)
                {
                    ToConvert += this.PointArr[i].ToString();
                }
            }
            ToConvert += "AddDataArr: \n";
            if (this.AddDataArr != null)
            {
                for (int i = 0; i < this.AddDataArr.Length; i++)
                {
                    ToConvert += this.AddDataArr[i].ToString();
                }
            }
            return ToConvert;
        }
    }
    #endregion EdiExportData

    #region EdiNetAttribute
    public class EdiNetAttribute
    {
        private EdiNetAttributeStc m_Data;

        public EdiNetAttribute()
        {
            m_Data.m_csName = "";
            m_Data.m_csValue = "";
            // The size is computed only here; SetEdiNetAttribute copies m_iSize from its source.
            m_Data.m_iSize = Marshal.SizeOf(m_Data);
        }

        public EdiNetAttribute(EdiNetAttributeStc singleElem)
        {
            SetEdiNetAttribute(singleElem);
        }

        public string csName
        {
            get
            {
                return m_Data.m_csName;
            }
            set
            {
                m_Data.m_csName = value;
            }
        }

        public string csValue
        {
            get
            {
                return m_Data.m_csValue;
            }
            set
            {
                m_Data.m_csValue = value;
            }
        }

        public EdiNetAttributeStc GetEdiNetAttributeStc()
        {
            return m_Data;
        }

        public void SetEdiNetAttribute(EdiNetAttributeStc Data)
        {
            m_Data.m_iSize = Data.m_iSize;
            m_Data.m_csName = Data.m_csName;
            m_Data.m_csValue = Data.m_csValue;
        }
        public override String ToString()
        {
            // For name Color and value Red this yields "Name: Color Value: Red" plus a newline.
            String ToConvert = "Name: " + csName + " Value: " + csValue + "\n";
            return ToConvert;
        }
    }
    #endregion EdiNetAttribute

    #region EdiINetDoc
    public class EdiINetDoc
    {
        private EdiINetDocStc m_Data;

        public EdiINetDoc()
        {
            // The size is computed only here. SetEdiINetDoc copies m_iSize from its source along
            // with the five strings, which may therefore be null.
            m_Data.m_iSize = Marshal.SizeOf(m_Data);
            m_Data.m_csName = "";
            m_Data.m_csDesc = "";
            m_Data.m_csFile = "";
            m_Data.m_csType = "";
            m_Data.m_csAlias = "";
        }

        public EdiINetDoc(EdiINetDocStc Data)
        {
            SetEdiINetDoc(Data);
        }

        public string csName
        {
            get
            {
                return m_Data.m_csName;
            }
            set
            {
                m_Data.m_csName = value;
            }
        }

        public string csDesc
        {
            get
            {
                return m_Data.m_csDesc;
            }
            set
            {
                m_Data.m_csDesc = value;
            }
        }

        public string csFile
        {
            get
            {
                return m_Data.m_csFile;
            }
            set
            {
                m_Data.m_csFile = value;
            }
        }

        public string csType
        {
            get
            {
                return m_Data.m_csType;
            }
            set
            {
                m_Data.m_csType = value;
            }
        }

        public string csAlias
        {
            get
            {
                return m_Data.m_csAlias;
            }
            set
            {
                m_Data.m_csAlias = value;
            }
        }

        public EdiINetDocStc GetEdiINetDocStc()
        {
            return m_Data;
        }

        public void SetEdiINetDoc(EdiINetDocStc Data)
        {
            m_Data.m_iSize = Data.m_iSize;
            m_Data.m_csName = Data.m_csName;
            m_Data.m_csDesc = Data.m_csDesc;
            m_Data.m_csFile = Data.m_csFile;
            m_Data.m_csType = Data.m_csType;
            m_Data.m_csAlias = Data.m_csAlias;
        }

        public override String ToString()
        {
            // Produces two lines: the first with name and description, the second with file, type
            // and alias.
            String ToConvert = "Name: " + csName + " Desc: " + csDesc + "\n";
            ToConvert += "File: " + csFile + " Type: " + csType + " Alias: " + csAlias + "\n";
            return ToConvert;
        }
    }
    #endregion EdiINetDoc

    #region EdiDescribeData
    public class EdiDescribeData
    {
        private EdiDescribeDataStc m_Data;

        public EdiDescribeData()
        {
            m_Data.m_csCode = "";
            m_Data.m_csName = "";
            m_Data.m_csGroupName = "";
            m_Data.m_iType = 0;
        }

        public EdiDescribeData(EdiDescribeDataStc Data)
        {
            SetEdiDescribeData(Data);
        }

        public string csCode
        {
            get
            {
                return m_Data.m_csCode;
            }
            set
            {
                m_Data.m_csCode = value;
            }
        }

        public int iType
        {
            get
            {
                return m_Data.m_iType;
            }
            set
            {
                m_Data.m_iType = value;
            }
        }

        public string csName
        {
            get
            {
                return m_Data.m_csName;
            }
            set
            {
                m_Data.m_csName = value;
            }
        }

        public string csGroupName
        {
            get
            {
                return m_Data.m_csGroupName;
            }
            set
            {
                m_Data.m_csGroupName = value;
            }
        }

        public EdiDescribeDataStc GetEdiDescribeDataStc()
        {
            return m_Data;
        }

        public void SetEdiDescribeData(EdiDescribeDataStc Data)
        {
            m_Data.m_csCode = Data.m_csCode;
            m_Data.m_csName = Data.m_csName;
            m_Data.m_csGroupName = Data.m_csGroupName;
            m_Data.m_iType = Data.m_iType;
        }

        public override String ToString()
        {
            // For type 2, code C1, name N and group G this yields "Type: 2 Code: C1 Name: N
            // GroupName: G " with a trailing space before the newline.
            String ToConvert = "Type: " + iType.ToString() + " Code: " + csCode + " Name: " + csName + " GroupName: " + csGroupName + " \n";
            return ToConvert;
        }
    }
    #endregion EdiDescribeData

    #region EdiData
    public class EdiData
    {
        private EdiDataStc m_Data;

        public EdiData()
        {
            m_Data.m_csCode = "";
            m_Data.m_csValue = "";
        }

        public EdiData(EdiDataStc Data)
        {
            SetEdiData(Data);
        }

        public string csCode
        {
            get
            {
                return m_Data.m_csCode;
            }
            set
            {
                m_Data.m_csCode = value;
            }
        }

        public string csValue
        {
            get
            {
                return m_Data.m_csValue;
            }
            set
            {
                m_Data.m_csValue = value;
            }
        }

        /// <summary>
        /// Called by the AddDataArr setter of EdiExportData to marshal each element into unmanaged
        /// memory.
        /// </summary>
        public EdiDataStc GetEdiDataStc()
        {
            return m_Data;
        }

        public void SetEdiData(EdiDataStc Data)
        {
            m_Data.m_csCode = Data.m_csCode;
            m_Data.m_csValue = Data.m_csValue;
        }

        public override String ToString()
        {
            // For code A and value 5 this yields " Code: A csValue: 5" with a leading space and a
            // trailing newline.
            String ToConvert = " Code: " + csCode + " csValue: " + csValue + "\n";
            return ToConvert;
        }
    }
    #endregion EdiData
}
