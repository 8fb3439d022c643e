using System;
using Autodesk.Revit.DB;

namespace Welvidor.RevitAPI.Common
{
    /// <summary>
    /// Класс для параметра размера воздуховода, дает класс воздуховода бОльшую гибкость, сделая возможным связать вторичный параметр с размером.
    /// </summary>
    public class DimensionData : IComparable<DimensionData>
    {
        #region Внутренне поля
        /// <summary>
        /// хранит диаметр в случае круглого воздуховода
        /// </summary>
        private double diameter;
        /// <summary>
        /// хранит ширину в случае прямоугольного или овального воздуховодов
        /// </summary>
        private double width;
        /// <summary>
        /// хранит высоту в случае прямоугольного или овального воздуховодов
        /// </summary>
        private double height;
        /// <summary>
        /// тип воздуховода
        /// </summary>
        private ConnectorProfileType shape;
        #endregion

        #region Конструкторы
        /// <summary>
        /// Конструктор для круглого воздуховода. Использует один параметр. Явно ставим тип <see cref="ConnectorProfileType"/>.Round. 
        /// </summary>
        /// <param name="diam">диаметр воздуховода</param>
        public DimensionData(double diam)
        {
            // Only the diameter is set; width and height stay 0, so ToString and Area ignore them
            // for a round section.
            diameter = diam;
            shape = ConnectorProfileType.Round;
        }

        /// <summary>
        /// Конструктор для прямоугольного или овального воздуховода. В этом задаются высота и ширина воздуховода. Явно ставиться тип <see cref="ConnectorProfileType"/>.Rectangular.
        /// </summary>
        /// <param name="w">ширина воздуховода</param>
        /// <param name="h">высота воздуховода</param>
        public DimensionData(double w, double h)
        {
            // Diameter stays 0 here. The shape is always Rectangular, even for an oval section, so
            // Area treats an oval as width times height.
            width = w;
            height = h;
            shape = ConnectorProfileType.Rectangular;
        }

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        private DimensionData()
        {
            // Used only by ZeroDimension. Invalid shape makes Area return 0, while ToString still
            // prints "0x0".
            diameter = 0.0;
            width = 0.0;
            height = 0.0;
            shape = ConnectorProfileType.Invalid;
        }
        #endregion

        #region Открытые статические поля
        /// <summary>
        /// Размер по умолчанию. Дает нулевое значение всем внутренним полям независимо от типа воздуховода. 
        /// </summary>
        public static DimensionData ZeroDimension => new DimensionData();
        #endregion

        #region Открытые свойства
        /// <summary>
        /// Диаметр круглого воздуховода
        /// </summary>
        public double Diameter => diameter;

        /// <summary>
        /// Ширина прямоугольного или овального воздуховода.
        /// </summary>
        public double Width => width;

        /// <summary>
        /// Высота прямоугольного или овального воздуховода.
        /// </summary>
        public double Height => height;

        /// <summary>
        /// тип воздуховода
        /// </summary>
        public ConnectorProfileType Shape => shape;

        /// <summary>
        /// Нулевой размер. Проверка на нулевое значение. Используется для игнорирования вторичного параметра. Предельное значение 0.00001.
        /// </summary>
        public bool IsZero => diameter < 1e-05 && width < 1e-05 && height < 1e-05;
        #endregion

        #region Открытые методы
        /// <summary>
        /// вычисление площади сечения
        /// </summary>
        /// <returns></returns>
        public double Area()
        {
            // Example: round with diameter 0.5 gives pi/4*0.25, about 0.19635; rectangular 0.4 by
            // 0.3 gives 0.12.
            double result = 0.0;
            if (shape == ConnectorProfileType.Round)
            {
                result = Math.PI / 4.0 * Diameter * Diameter;
                return result;
            }
            // An Invalid shape has all fields zero, so it returns 0 rather than width times
            // height.
            if (shape == ConnectorProfileType.Invalid)
            {
                return result;
            }
            return Width * Height;
        }

        /// <summary>
        /// Ordering is by area only, so a round and a rectangular section of equal area compare as
        /// 0 even though Equals is false for them. A null argument sorts as smaller than this
        /// instance (1).
        /// </summary>
        public virtual int CompareTo(DimensionData size)
        {
            int result;
            if (size == null)
            {
                result = 1;
            }
            else if (IsBiggerThan(size))
            {
                result = 1;
            }
            else
            {
                // Areas that differ by exact floating equality only count as equal; there is no
                // tolerance here, unlike IsZero.
                result = (size.IsBiggerThan(this) ? -1 : 0);
            }
            return result;
        }

        public override bool Equals(object obj)
        {
            bool result;
            if (obj == null)
            {
                result = false;
            }
            else
            {
                DimensionData dimensionData = obj as DimensionData;
                if (dimensionData == null)
                {
                    result = false;
                }
                else
                {
                    // Equality is by the text form rounded to 5 decimals, so 0.100001 and 0.1 are
                    // equal. Round and rectangular values never match because one has no "x".
                    result = ToString().Equals(dimensionData.ToString());
                }
            }
            return result;
        }

        public override int GetHashCode()
        {
            // Hash is taken from the same rounded text as Equals, so equal objects always hash
            // alike.
            return ToString().GetHashCode();
        }

        /// <summary>
        /// Throws NullReferenceException on a null argument; CompareTo checks for null before
        /// calling this.
        /// </summary>
        public bool IsBiggerThan(DimensionData otherSize)
        {
            return Area() > otherSize.Area();
        }

        public bool IsRound()
        {
            return shape == ConnectorProfileType.Round;
        }

        public override string ToString()
        {
            if (shape == ConnectorProfileType.Round)
            {
                // Rounding to 5 places matches the 1e-05 threshold used by IsZero.
                return Convert.ToString(Math.Round(diameter, 5));
            }
            return Convert.ToString(Math.Round(width, 5)) + "x" + Convert.ToString(Math.Round(height, 5));
        }
        #endregion
    }
}
