using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Welvidor.RevitAPI.ExtStorage
{
    using Element = Autodesk.Revit.DB.Element;

    /// <summary>
    /// Расширения для <see cref="Element"/>
    /// </summary>
    public static class ElementExtension
    {
        #region Методы (в том числе и открытые)

        #region 1. Метод сравнение <see cref="Entity"/> прежде чем его сохранить на элемент

        /// <summary>
        /// Метод сравнения <see cref="Entity"/> прежде чем его сохранить на элемент.
        /// Передается объект элемента, на котором он сохранен.
        /// И существующий в модели <see cref="Entity"/> схемы(по обращению к GetEnity элемента)
        /// и новый <see cref="Entity"/> c обновленными данными, который будет сохранен на элемент
        /// По результатам сравнения вызывется Autodesk.Revit.DB.Element.SetEntity(Entity entity) 
        /// или нет. 
        /// </summary>
        /// <param name="element">Element to set Entity Schema</param>
        /// <param name="entity">Новый <see cref="Entity"/> schema</param>
        /// <returns>Существующий в модели <see cref="Entity"/> значения отличается от нового
        /// и был установлен в модели - true</returns>
        public static bool SetEntityCompare(this Element element, Entity entity)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // GetEntity returns the stored entity for the same schema, which becomes the baseline
            // for comparison.
            Entity oldEntity = element.GetEntity(entity.Schema);

            return SetEntityCompare(element, entity, oldEntity);
        }

        /// <summary>
        /// Метод сравнения <see cref="Entity"/> прежде чем его сохранить на элемент.
        /// Передается объект элемента, на котором он сохранен.
        /// Существующий в модели <see cref="Entity"/> схемы
        /// и новый <see cref="Entity"/> c обновленными данными, который будет сохранен на элемент
        /// По результатам сравнения вызывется Autodesk.Revit.DB.Element.SetEntity(Entity entity) 
        /// или нет. 
        /// </summary>
        /// <param name="element">Element to set Entity Schema</param>
        /// <param name="newEntity"></param>
        /// <param name="oldEntity"></param>
        /// <returns>
        ///Возвращает <see cref="bool"/>: Существующий в модели <see cref="Entity"/> значения отличается от нового
        /// и был установлен в модели - true
        /// Не приходит к вызову Autodesk.Revit.DB.Element.SetEntity метод(равны вызов обходит) - false
        /// </returns>
        public static bool SetEntityCompare(this Element element, Entity newEntity, Entity oldEntity)
        {
            if (element == null)
            {
                throw new ArgumentNullException(nameof(element));
            }

            // SetEntity is called only when the contents differ, so an unchanged entity does not
            // modify the element. newEntity and oldEntity are passed through as given, without
            // null checks here.
            if (!EntityEqualityComparer.EntitiesEqual(newEntity, oldEntity))
            {
                element.SetEntity(newEntity);
                return true;
            }

            return false;
        }

        #endregion

        #region 2. <see cref="ExtStorage.ElementExtension.SetEntityCompare(Autodesk.Revit.DB.Element,Autodesk.Revit.DB.ExtensibleStorage.Entity)"/>
        /// <summary>
        /// Вызывает <see cref="ExtStorage.ElementExtension.SetEntityCompare(Autodesk.Revit.DB.Element,Autodesk.Revit.DB.ExtensibleStorage.Entity)"/> - не форсит 
        /// последующую установку на элемент.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="entity"></param>
        public static void SetEntity(this Element element, StorageEntity entity)
        {
            // Same as calling the three-argument form with forceSet false.
            SetEntity(element, entity, false);  
        }

        /// <summary>
        /// Вызывает <see cref="ExtStorage.ElementExtension.SetEntityCompare(Autodesk.Revit.DB.Element,Autodesk.Revit.DB.ExtensibleStorage.Entity)"/> - с возможностью
        ///  форсировать установку на элемент при выполнении <param name="forceSet"/> показывает, чтобы запись 
        ///  данных Entity происходила независимо от состояния элемента (новый или существующий).
        /// </summary>
        /// <param name="element"></param>
        /// <param name="entity"></param>
        /// <param name="forceSet"></param>
        public static void SetEntity(this Element element, StorageEntity entity, bool forceSet)
        {
            // Throws NullReferenceException when entity is null; no argument check is made.
            entity.SaveTo(element, forceSet);
  
        }

        #endregion

        #endregion
    }
}
