/*
 * Parses a condition string of "&"-separated clauses, each holding log, sign and value fields, and
 * tests them through NGameDataCollector.CheckCond. One form serves both as a show condition and as
 * a hide condition, chosen by the flag given to CheckShowHideCond.
 */
using System.Collections.Generic;

public class JW_ShowHideCond {

    public class JW_ShowHide_Struct {
        public string m_ID = string.Empty;
        public string m_Info = string.Empty;

        public string m_Sign = string.Empty;
        public int m_Value = -1;

        public JW_ShowHide_Struct(string _Info) {
            _Info = _Info.Trim();

            if (string.IsNullOrEmpty(_Info)) {
                return;
            }

            int n_Start = 0;
            int n_End = 0;

            if (_Info.Contains("log")) {
                n_Start = _Info.IndexOf("log");
                n_End = _Info.IndexOf(';', n_Start);

                if (n_End == -1) {
                    n_End = _Info.Length;
                }

                // Skips the keyword and the one character after it, then drops any '=' left. For
                // log=lv[3];sign=>;value=5, n_End is 9 and Substring(4,5) gives lv[3].
                m_ID = _Info.Substring(n_Start + 4, n_End - n_Start - 4);
                m_ID = m_ID.Replace("=", string.Empty);
                m_ID = m_ID.Trim();
            }

            if (!string.IsNullOrEmpty(m_ID)) {
                if (m_ID.Contains("[")) {
                    n_Start = m_ID.IndexOf('[');
                    n_End = m_ID.IndexOf(']');

                    if (n_End == -1) {
                        n_End = m_ID.Length;
                    }

                    // Text inside the brackets becomes m_Info and the part before '[' stays as
                    // m_ID: lv[3] gives lv and 3. Without ']', the rest of the string is taken.
                    m_Info = m_ID.Substring(n_Start + 1, n_End - n_Start - 1);
                    m_ID = m_ID.Substring(0, n_Start);


                }

            }

            if (_Info.Contains("sign")) {
                n_Start = _Info.IndexOf("sign");
                n_End = _Info.IndexOf(';', n_Start);

                if (n_End == -1) {
                    n_End = _Info.Length;
                }

                m_Sign = _Info.Substring(n_Start + 5, n_End - n_Start - 5);
                // Every '=' is removed from the sign, so only its other characters reach
                // CheckCond.
                m_Sign = m_Sign.Replace("=", string.Empty);
                m_Sign = m_Sign.Trim();
            }


            if (_Info.Contains("value")) {
                n_Start = _Info.IndexOf("value");
                n_End = _Info.IndexOf(';', n_Start);

                if (n_End == -1) {
                    n_End = _Info.Length;
                }

                string n_Result = _Info.Substring(n_Start + 6, n_End - n_Start - 6);
                n_Result = n_Result.Replace("=", string.Empty);
                n_Result = n_Result.Trim();

                // m_Value stays -1 when there is no value field; -1000 means the field is present
                // but is not an integer.
                if (!int.TryParse(n_Result, out m_Value)) {
                    m_Value = -1000;
                }


            }


        }


        public bool IsNULL {
            get {
                return string.IsNullOrEmpty(m_ID);
            }
        }

    }

    /// <summary>
    /// In show mode the result is true only when every clause passes. In hide mode it is true as
    /// soon as one clause fails, and false when all pass. A form with no clauses returns true in
    /// both modes.
    /// </summary>
    public static bool CheckShowHideCond(JW_ShowHideCond _Form,bool _IsShowCond) {
        if (_Form.IsNULL) {
            return true;
        }

        for (int n_Index = 0; n_Index < _Form.showHide_List.Count; n_Index++) {
            bool n_Result = NGameDataCollector.CheckCond(_Form.showHide_List[n_Index].m_ID, _Form.showHide_List[n_Index].m_Info, _Form.showHide_List[n_Index].m_Sign, _Form.showHide_List[n_Index].m_Value);

            if (!n_Result) {
                if (_IsShowCond) {
                    return false;
                } else {
                    return true;
                }
            }
        }

        if (_IsShowCond) {
            return true;
        } else {
            return false;
        }
    }


    public List<JW_ShowHide_Struct> showHide_List = new List<JW_ShowHide_Struct>();

    public JW_ShowHideCond(string _Info) {

        if (_Info != null) {
            // Empty pieces are dropped, so a null, empty or "&&" string yields no clauses and
            // IsNULL is true.
            string[] n_InfoList = _Info.Split(new string[] { "&" }, System.StringSplitOptions.RemoveEmptyEntries);

            for (int n_Index = 0; n_Index < n_InfoList.Length; n_Index++) {
                JW_ShowHide_Struct n_Struct = new JW_ShowHide_Struct(n_InfoList[n_Index]);
                showHide_List.Add(n_Struct);
            }
        }

    }


    public bool IsNULL {
        get {
            if (showHide_List.Count == 0) {
                return true;
            }

            return false;
        }
    }



}
