/*
 * Holds one labelled chart point with up to three decimal values, each rounded to two decimal
 * places as it is set.
 */
using System;
using System.Web;

namespace PrilaRo.Mes.WebServer.Services.WebBoardResponse
{
    public class BasicChartDataModel
    {
        private decimal m_value1, m_value2, m_value3;
        public string label { get; set; }

        public decimal value1
        {
            get
            {
                return m_value1;
            }
            set
            {
                // Math.Round on a decimal uses banker's rounding by default, so 2.345 is stored as
                // 2.34 and 2.355 as 2.36; the getter returns the already rounded value.
                m_value1 = Math.Round(value, 2);
            }
        }
        public decimal value2
        {
            get
            {
                return m_value2;
            }
            set
            {
                m_value2 = Math.Round(value, 2);
            }
        }
        public decimal value3
        {
            get
            {
                return m_value3;
            }
            set
            {
                m_value3 = Math.Round(value, 2);
            }
        }


    }
}
