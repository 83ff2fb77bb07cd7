using System;
using System.Collections.Generic;

namespace EvlaVo.Models
{
    //Класс элемента парсинга
    public class Symptom
    {
        /// <summary>
        /// The name property holds a disease title even though the class is called Symptom.
        /// </summary>
        public String Name { get; set; }//Название болезни
        public ulong Id { get; set; }//Id болезни
        public List<ulong> Details { get; set; }//Id симптомов
        public List<ParametricDetail> ParametricDetails { get; set; }//Информация по параметрическому символу
        public ulong ParentSymptom { get; set; }//id симптома, если параметрический симптом использующийся в мед. карте
        /// <summary>
        /// Only the letters T, P, H, Q, W and C carry a meaning here; the char default '\0' means
        /// no type was set.
        /// </summary>
        public char SymptomType { get; set; }//тип найденного объекта, T - table (таблица значений), P - Parametric (информация по парам. симпту), H - Hash(метка истории), Q - Question (вопрос), W - Words (текст), C - Categorial (категориальный симптом)

        //класс параметрического симптома
        public class ParametricDetail
        {
            public ulong Id { get; set; }//id парам. симптома
            public Double Value { get; set; }//минимальное значение
            /// <summary>
            /// Read together with Value as one measurement, so both must be set together.
            /// </summary>
            public ulong Unit { get; set; }//минимальное значение единица измерения
        }
    }
}
