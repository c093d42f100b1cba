/*
 * Fixed-capacity table holding up to three double columns and an on/off flag per row, kept in
 * parallel arrays sized once by the constructor. fnSet and fnGet write or read one row by index.
 * They return false without touching any row when the index lies outside 0 to capacity-1. fnInit
 * clears every row to NaN and off; until it runs, rows hold 0.0 and false.
 */
namespace RobustInspector
{
    public class ClsDatas
    {
        /// <summary>
        /// Capacity shared by every array; all index checks compare against it.
        /// </summary>
        private int m_MaxDataNum = 0;
        private bool[] m_bOnOff;
        double[] m_dDatas1;
        double[] m_dDatas2;
        double[] m_dDatas3;

        /// <summary>
        /// Set to -1 by the constructor and by fnInit; nothing else in this class reads or changes
        /// it.
        /// </summary>
        public int m_nActiveDataNum;

        //コンストラクタ
        public ClsDatas(int _MaxDataNum)
        {
            // A negative capacity makes the array allocations throw. A capacity of zero makes
            // every fnSet and fnGet return false.
            m_MaxDataNum = _MaxDataNum;

            m_nActiveDataNum = -1;
            //データメモリ領域の確保
            m_dDatas1 = new double[_MaxDataNum];
            m_dDatas2 = new double[_MaxDataNum];
            m_dDatas3 = new double[_MaxDataNum];
            //ONOFFチェック領域の確保
            m_bOnOff = new bool[_MaxDataNum];

        }

        /// <summary>
        /// The one- and two-value overloads write only the leading columns, so the other columns
        /// keep their earlier values.
        /// </summary>
        public bool fnSet(int nIndex, bool bOnOff, double d1)
        {
            if (0 > nIndex) return false;
            if (nIndex >= m_MaxDataNum) return false;

            m_bOnOff[nIndex] = bOnOff;
            m_dDatas1[nIndex] = d1;

            return true;
        }

        public bool fnSet(int nIndex, bool bOnOff, double d1, double d2)
        {
            if (0 > nIndex) return false;
            if (nIndex >= m_MaxDataNum) return false;

            m_bOnOff[nIndex] = bOnOff;
            m_dDatas1[nIndex] = d1;
            m_dDatas2[nIndex] = d2;

            return true;
        }

        public bool fnSet(int nIndex, bool bOnOff, double d1, double d2, double d3)
        {
            if (0 > nIndex) return false;
            if (nIndex >= m_MaxDataNum) return false;

            m_bOnOff[nIndex] = bOnOff;
            m_dDatas1[nIndex] = d1;
            m_dDatas2[nIndex] = d2;
            m_dDatas3[nIndex] = d3;

            return true;
        }


        /// <summary>
        /// The outputs are set to off and NaN first, so a caller that ignores a false return still
        /// sees NaN. For example, fnGet(capacity, ...) returns false with d1 = NaN.
        /// </summary>
        public bool fnGet(int nIndex, out bool bOnOff, out double d1)
        {
            bOnOff = false;
            d1 = double.NaN;

            if (0 > nIndex) return false;
            if (nIndex >= m_MaxDataNum) return false;

            bOnOff = m_bOnOff[nIndex];
            d1 = m_dDatas1[nIndex];

            return true;
        }

        public bool fnGet(int nIndex, out bool bOnOff, out double d1, out double d2)
        {
            bOnOff = false;
            d1 = double.NaN;
            d2 = double.NaN;

            if (0 > nIndex) return false;
            if (nIndex >= m_MaxDataNum) return false;

            bOnOff = m_bOnOff[nIndex];
            d1 = m_dDatas1[nIndex];
            d2 = m_dDatas2[nIndex];

            return true;
        }

        public bool fnGet(int nIndex, out bool bOnOff, out double d1, out double d2, out double d3)
        {
            bOnOff = false;
            d1 = double.NaN;
            d2 = double.NaN;
            d3 = double.NaN;

            if (0 > nIndex) return false;
            if (nIndex >= m_MaxDataNum) return false;

            bOnOff = m_bOnOff[nIndex];
            d1 = m_dDatas1[nIndex];
            d2 = m_dDatas2[nIndex];
            d3 = m_dDatas3[nIndex];

            return true;
        }

        /// <summary>
        /// Unset columns read as NaN after this call, whereas on a fresh instance they read as 0.0.
        /// </summary>
        public void fnInit()
        {
            m_nActiveDataNum = -1;

            for (int i = 0; i < m_MaxDataNum; i++)
            {
                m_dDatas1[i] = double.NaN;
                m_dDatas2[i] = double.NaN;
                m_dDatas3[i] = double.NaN;
                m_bOnOff[i] = false;
            }
        }

    }
}
