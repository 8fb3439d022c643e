using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Structure;

namespace Welvidor.RevitAPI.Element
{
    /// <summary>
    /// Класс расширений для Document
    /// </summary>
    public static class DocumentExtension
    {
        #region Методы (в том числе и открытые)

        /// <summary>
        /// Метод вставки примитивов: Так как Automatic Platform Support for prog3020814 не входит в данный билд :(
        /// Создает экземпляр семейства на поверхности face. Выполняет вставку только если тип активен. В зависимости от типа документа - семейство или проект вызывает свой метод! 		
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства. </param>
        /// <param name="face">Поверхность, в которой размещается экземпляр семейства (ссылка на поверхность элемента модели). </param>
        /// <param name="position">Позиция (корректируется на основе указанной поверхности). Обычно координата Z игнорируется. </param>
        /// <param name="symbol">Тип размещаемого элемента. </param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, Face face, Line position, FamilySymbol symbol)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (face == null)
            {
                throw new ArgumentNullException(nameof(face));
            }

            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }
            // Activation happens before creation because placing an inactive type is not allowed.
            // Every overload in this class repeats it.
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            // Family documents must use FamilyCreate and projects use Create; each overload picks
            // one by IsFamilyDocument.
            return doc.IsFamilyDocument ? doc.FamilyCreate.NewFamilyInstance(face, position, symbol) : doc.Create.NewFamilyInstance(face, position, symbol);
        }

        /// <summary>
        /// Метод вставки примитивов: Так как Automatic Platform Support for prog3020814 не входит в данный билд :(
        /// Создает экземпляр семейства, локализованный по указанной линии и предполагающий наличие дополнительной ориентации по отношению к указанному виду.
        /// Выполняет вставку только если тип активен. В зависимости от типа документа - семейство или проект вызывает свой метод! !
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства. </param>
        /// <param name="line">Расположение элемента Z-составляющая игнорируется.</param>
        /// <param name="symbol">Тип элемента.</param>
        /// <param name="specView">Конкретный вид, где создается экземпляр.</param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, Line line, FamilySymbol symbol, View specView)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (line == null)
            {
                throw new ArgumentNullException(nameof(line));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            if (specView == null)
            {
                throw new ArgumentNullException(nameof(specView));
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            return doc.IsFamilyDocument ? doc.FamilyCreate.NewFamilyInstance(line, symbol, specView) : doc.Create.NewFamilyInstance(line, symbol, specView);
        }

        /// <summary>
        /// Метод вставки примитивов: Так как Automatic Platform Support for prog3020814 не входит в данный билд :(
        /// Создать экземпляр семейства, локализованный в отношении площади, поверхность грани или по некоторой позиции по отношению к данному грани или плоскости. Выполняет вставку только если тип активен. В зависимости от типа документа - семейство или проект вызывает свой метод! !
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства.</param>
        /// <param name="reference">Ссылка на грань, поверхность или плоскость вставки семейства, позволяющая выбрать соответствующую окружающую обстановку геометрии.</param>
        /// <param name="position">Расположение. Корректируется в отношении Выделения, таким образом, чтобы представлять различия между планом, поперечным сечением, и фронтом видоизменения. </param>
        /// <param name="symbol">Тип элемента.</param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, Reference reference, Line position, FamilySymbol symbol)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (reference == null)
            {
                throw new ArgumentNullException(nameof(reference));
            }

            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            return doc.IsFamilyDocument ? doc.FamilyCreate.NewFamilyInstance(reference, position, symbol) : doc.Create.NewFamilyInstance(reference, position, symbol);
        }

        /// <summary>
        /// Перегрузка структурных семейств
        ///  1) structuralType = StructuralType.NonStructural, host ничего, level ничего - Создает автономный экземпляр семейства модели для вертикального семейства
        ///  1') не подходит для документов семейств - throw Autodesk.Revit.Exceptions.ArgumentException
        ///  2) structuralType = StructuralType.Column, host ничего, level что-то - Создает Column — конструктивный текстовый элемент "колонка" ОРИГИНАЛЬНЫЙ ВЫЗОВ
        ///  2') structuralType = StructuralType.Column, host что-то, level ничего - Если host - это точка на Уровне, то такой случай создается типом поведения:"колонки"
        ///  3) structuralType = StructuralType.Column, host что-то, level что-то - Создает Column — конструктивный текстовый элемент "колонка"
        ///  4) structuralType = StructuralType.Beam, host что-то, level ничего - Создает конструктивный текстовый элемент "луч" 
        ///  5) structuralType = StructuralType.UnknownFraming, host ничего, level ничего - Создает экземпляр системы конструкция семейства несущего каркаса
        ///  Выполняет вставку только если тип активен.!
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства.</param>
        /// <param name="location">Расположение поверхности выбранного семейства.</param>
        /// <param name="symbol">Тип элемента </param>
        /// <param name="structuralType">Структурный тип вставки.</param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">
        /// doc - является документом семейства и structuralType = NonStructural.
        /// </exception>
        /// <exception cref="ArgumentNullException"></exception>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            // There is no null check for structuralType because it is a value type.
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            return doc.IsFamilyDocument
                ? doc.FamilyCreate.NewFamilyInstance(location, symbol, structuralType)
                : doc.Create.NewFamilyInstance(location, symbol, structuralType);
        }

        /// <summary>
        /// Перегрузка аннотационных семейств.
        /// Создать двухмерный экземпляр семейства для предоставленного расположения и вида. Выполняет вставку только если тип активен. !
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства. </param>
        /// <param name="origin">Расположение экземпляра семейства. </param>
        /// <param name="symbol">Тип элемента.</param>
        /// <param name="specView">Конкретный вид.</param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ origin, FamilySymbol symbol, View specView)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (origin == null)
            {
                throw new ArgumentNullException(nameof(origin));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            if (specView == null)
            {
                throw new ArgumentNullException(nameof(specView));
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            return doc.IsFamilyDocument ? doc.FamilyCreate.NewFamilyInstance(origin, symbol, specView) : doc.Create.NewFamilyInstance(origin, symbol, specView);
        }

        /// <summary>
        /// Перегрузка конструктивных семейств:
        /// Создать экземпляр семейства, локализованного по указанной кривой в указанном повышении с указанным стуктурным типом.
        /// Family instances with symbols that have a non-structural type are placed vertically. When structuralType is StructuralType.Column, the instance is placed perpendicular to the given level, like a standard column in Revit. If structuralType is StructuralType.UnknownFraming, a diagonal instance is placed that is perpendicular to the curve (and on the specified level). If structuralType is StructuralType.Beam, the instance is placed on the specified level, with the same orientation as the curve itself.
        /// The levelParameter argument is ignored when placing instances in non-hosted family documents
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства. </param>
        /// <param name="curve">Указанная кривая.</param>
        /// <param name="symbol">Тип элемента.</param>
        /// <param name="level">Уровень.</param>
        /// <param name="structuralType">Структурный тип.</param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, Curve curve, FamilySymbol symbol, Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            if (level == null)
            {
                throw new ArgumentNullException(nameof(level));
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            // Runs after activation, so the type may already be activated when a family document
            // is rejected. The exception type is ArgumentNullException with the message passed as
            // the parameter name.
            if (doc.IsFamilyDocument)
            {
                throw new ArgumentNullException("This Overload Does not support for Family Document");
            }

            return doc.Create.NewFamilyInstance(curve, symbol, level, structuralType);
        }

        /// <summary>
        /// Перегрузка вставки примитивов: Так как Automatic Platform Support for prog3020814 не входит в данный билд :(
        /// Создает экземпляр семейства, локализованный по указанной точке с указанной ссылкой на направление по заданной поверхности в данной грани. Выполняет вставку только если тип активен. В зависимости от типа документа - семейство или проект вызывает свой метод! !
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства.</param>
        /// <param name="face">Поверхность, в которую вставляется семейство.</param>
        /// <param name="location">Расположение точки вставки. </param>
        /// <param name="referenceDirection">Опорное направление точки вставки. </param>
        /// <param name="symbol">Тип элемента. (должен быть указан тип семейства, который допускает вставки на данной поверхности). </param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (face == null)
            {
                throw new ArgumentNullException(nameof(face));
            }

            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            if (referenceDirection == null)
            {
                throw new ArgumentNullException(nameof(referenceDirection));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            return doc.IsFamilyDocument ? doc.FamilyCreate.NewFamilyInstance(face, location, referenceDirection, symbol) : doc.Create.NewFamilyInstance(face, location, referenceDirection, symbol);
        }

        /// <summary>
        /// Перегрузка вставки примитивов: Так как Automatic Platform Support for prog3020814 не входит в данный билд :(
        /// Создает экземпляр семейства, локализованный по данной ссылке в данном месте с указанной ссылкой направления по заданному месту на поверхность. Выполняет вставку только если тип активен. В зависимости от типа документа - семейство или проект вызывает свой метод! !
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства.</param>
        /// <param name="reference">Позиционная ссылка для размещения экземпляра семейства.
        /// Ссылка должна быть действительной PlanarFace ссылкой!</param>
        /// <param name="location">Расположение точки вставки. </param>
        /// <param name="referenceDirection">Опорное направление точки вставки. </param>
        /// <param name="symbol">Тип размещаемого элемента. </param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        public static FamilyInstance NewFamilyInstance(this Document doc, Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (reference == null)
            {
                throw new ArgumentNullException(nameof(reference));
            }

            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            if (referenceDirection == null)
            {
                throw new ArgumentNullException(nameof(referenceDirection));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            return doc.IsFamilyDocument ? doc.FamilyCreate.NewFamilyInstance(reference, location, referenceDirection, symbol) : doc.Create.NewFamilyInstance(reference, location, referenceDirection, symbol);
        }

        /// <summary>
        /// Перегрузка структурных семейств с уровнем.
        /// Создает экземпляр семейства в указанной точке на указанном уровне. Выполняет вставку только если тип активен.
        /// В документе семейства уровень передается как основной элемент, в проекте вызывается метод с уровнем!
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства.</param>
        /// <param name="location">Расположение поверхности выбранного семейства.</param>
        /// <param name="symbol">Тип элемента </param>
        /// <param name="level">Уровень.</param>
        /// <param name="structuralType">Структурный тип вставки.</param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol, Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            if (level == null)
            {
                throw new ArgumentNullException(nameof(level));
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            // In a family document the level is passed as the host element, matching the host
            // overload of FamilyCreate.
            return doc.IsFamilyDocument ? doc.FamilyCreate.NewFamilyInstance(location, symbol, (Autodesk.Revit.DB.Element)level, structuralType) : doc.Create.NewFamilyInstance(location, symbol, level, structuralType);
        }

        /// <summary>
        /// Перегрузки структурных семейств
        /// 1) structuralType = StructuralType.NonStructural, level ничего, host что-то - Cоздает вертикальный экземпляр семейства размещенный на данном основании.
        /// 2) structuralType = StructuralType.UnknownFraming, level ничего, host что-то - Cоздает диагональный экземпляр семействле и систему конструкция каркаса
        /// Бросает InvalidOperationException.
        /// 3) structuralType = StructuralType.Column, level что-то, host что-то - Создает экземпляр семейства колонны с уже настроенным параметрами, предназначен для привязки к уровню
        /// 4) structuralType = StructuralType.Beam, level что-то, host что-то - Создает экземпляр семейства , размещает балку на указанном уровне, с таким же, как ориентация его хоста, предназначен для привязки к уровню
        /// 5) structuralType = StructuralType.Beam, level что-то, host ничего - Размещает экземпляр семейства в указанном уровне, с таким же, как ориентация его хоста
        /// 6) structuralType = StructuralType.Brace, level что-то, host ничего - создает диагональный экземпляр семейства, места указанные на уровне.
        ///  для всех семейств выполняет вставку только если тип активен.!
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства.</param>
        /// <param name="location">Расположение поверхности выбранного семейства.</param>
        /// <param name="symbol">Тип элемента </param>
        /// <param name="host">Хост элемент для размещенного экземпляра ( AnalyticalModel возможно). 
        /// Если основанная (хост) плита - уровень, используйте <see cref="NewFamilyInstance(Autodesk.Revit.DB.Document,Autodesk.Revit.DB.XYZ,Autodesk.Revit.DB.FamilySymbol,Autodesk.Revit.DB.Level, StructuralType)"/>. Может быть пустым.</param>
        /// <param name="structuralType">Структурный тип вставки.</param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// * structuralType = StructuralType.UnknownFraming, и основной элемент является <see cref="AnalyticalModel"/>
        /// </exception>
        /// <exception cref="ArgumentNullException"></exception>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol, Autodesk.Revit.DB.Element host, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            // Host is required here, even though its parameter doc says it may be empty.
            if (host == null)
            {
                throw new ArgumentNullException(nameof(host));
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            return doc.IsFamilyDocument ? doc.FamilyCreate.NewFamilyInstance(location, symbol, host, structuralType) : doc.Create.NewFamilyInstance(location, symbol, host, structuralType);
        }

        /// <summary>
        /// Перегрузка структурных семейств
        ///  1) structuralType = StructuralType.Beam, host что-то, level ничего - Создает конструктивный текстовый элемент "луч" -- Element host может быть Outline или Analytical Model
        ///  1') не подходит для документов семейств - throw Autodesk.Revit.Exceptions.ArgumentException, случай Element host может быть Outline или Analytical Model
        ///  Выполняет вставку только если тип активен.!
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства.</param>
        /// <param name="location">Расположение поверхности выбранного семейства.</param>
        /// <param name="symbol">Тип элемента </param>
        /// <param name="host">Хост элемент для размещенного экземпляра ( AnalyticalModel возможно). 
        /// Если основанная (хост) плита - уровень, используйте <see cref="NewFamilyInstance(Autodesk.Revit.DB.Document,Autodesk.Revit.DB.XYZ,Autodesk.Revit.DB.FamilySymbol,Autodesk.Revit.DB.Level, StructuralType)"/>. Может быть пустым.</param>
        /// <param name="referenceDirection">Опорное направления точки вставки</param>
        /// <param name="structuralType">Структурный тип вставки.</param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol, XYZ referenceDirection , Autodesk.Revit.DB.Element host, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            if (host == null)
            {
                throw new ArgumentNullException(nameof(host));
            }

            if (referenceDirection == null)
            {
                throw new ArgumentNullException(nameof(referenceDirection));
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            return doc.IsFamilyDocument ? doc.FamilyCreate.NewFamilyInstance(location, symbol, referenceDirection ,host, structuralType) : doc.Create.NewFamilyInstance(location, symbol, referenceDirection , host, structuralType);
        }

        /// <summary>
        /// Перегрузка структурных семейств
        ///  1) structuralType = StructuralType.NonStructural, host что-то, level что-то - создает вертикальный экземпляр семейства размещенный на хосте, и накладывается на уровень
        ///  1') не подходит для документов семейств - throw Autodesk.Revit.Exceptions.ArgumentException
        ///  2) structuralType = StructuralType.Column, host что-то, level что-то - Создает Column — конструктивный текстовый элемент "колонка"
        ///  2') не подходит для документов семейств - throw Autodesk.Revit.Exceptions.ArgumentException
        ///  Выполняет вставку только если тип активен.!
        /// </summary>
        /// <param name="doc">Документ, в котором создается экземпляр семейства.</param>
        /// <param name="location">Расположение поверхности выбранного семейства.</param>
        /// <param name="symbol">Тип элемента </param>
        /// <param name="host">Базовый элемент.</param>
        /// <param name="level">Уровень.</param>
        /// <param name="structuralType">Структурный тип вставки.</param>
        /// <returns>
        /// Новый размещенный экземпляр семейства.
        /// </returns>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">
        /// doc - является документом семейства и structuralType = NonStructural.
        /// doc - является документом семейства и structuralType = Column.
        /// </exception>
        /// <exception cref="ArgumentNullException"></exception>
        public static FamilyInstance NewFamilyInstance(this Document doc, XYZ location, FamilySymbol symbol, Autodesk.Revit.DB.Element host, Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType)
        {
            // Host and level are not null-checked here, unlike the other overloads.
            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            if (symbol == null)
            {
                throw new ArgumentNullException(nameof(symbol));
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            // Same check as in the curve overload: the type is activated before the family
            // document is rejected.
            if (doc.IsFamilyDocument)
            {
                throw new ArgumentNullException("This Overload Does not support for Family Document");
            }

            return doc.Create.NewFamilyInstance(location, symbol, host, level, structuralType);
        }
        #endregion
    }
}
