using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Welvidor.RevitAPI.Common
{
    using Element = Autodesk.Revit.DB.Element;

    /// <summary>
    /// Класс расширения для <see cref="Autodesk.Revit.UI.Selection.Selection"/>
    /// </summary>
    public static class SelectionExtension
    {
        #region Открытые методы

        #region Добавление к выделению

        #region 1. Добавление к выделению одного элемента.

        #region 1.1 Преобразует аргумент в <see cref="Element.Id"/> 
        /// <summary>
        /// 2016/05/16 Добавление к выделению одного элемента.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="elem"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void AddToSelection(this Selection sel, Element elem)
        {
            // Both checks run before the call so the overload taking an id never sees a null
            // element.
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }
            AddToSelection(sel, elem.Id);
        }
        #endregion

        #region 1.2 ПОчему то выделяет несколько раз
        /// <summary>
        /// 2016/05/16 Добавление к выделению одного элемента.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="eId"></param>
        /// <seealso cref="AddToSelection(Autodesk.Revit.UI.Selection.Selection,Autodesk.Revit.DB.Element)"/>
        public static void AddToSelection(this Selection sel, ElementId eId)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            
            // A null or invalid id is silently skipped instead of throwing. The comparison uses
            // IntegerValue, where the invalid id is -1.
            if (eId != null && eId.IntegerValue != ElementId.InvalidElementId.IntegerValue) 
                // Так как ViewPort создает два элемента viewport and elemId of current View
                // нужно сравнивать IntegerValue for Invalid ElementId, ElementId.InvalidElementId.IntegerValue == -1
            {
                // Reads the whole current selection and writes it back with one more id; calling
                // this in a loop rewrites the selection once per item.
                var exElementIds = sel.GetElementIds();
                if (exElementIds == null)
                {
                    exElementIds = new List<ElementId>();
                }
                // No duplicate check: adding an id that is already selected puts it in the list
                // twice before SetElementIds.
                exElementIds.Add(eId);
                sel.SetElementIds(exElementIds);
            }
        }
        #endregion

        #endregion

        #region 2. Добавление к выделению множества элементов.

        #region 2.1 из <see cref="IEnumerable{Element }"/> - преобразует в <see cref="Element.Id"/>
        /// <summary>
        /// 2016/05/16 Добавление к выделению множества элементов.
        /// 2016/05/16  Небольшая оптимизация
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="elements"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void AddToSelection(this Selection sel, IEnumerable<Element> elements)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }
            if (elements == null)
            {
                throw new ArgumentNullException(nameof(elements));
            }

            foreach (var elem in elements)
            {
                // A null item in the sequence throws ArgumentNullException from the single-element
                // overload part way through, leaving earlier items already added.
                AddToSelection(sel, elem);
            }
        }
        #endregion

        #region 2.2 из <see cref="IEnumerable{ElementId}"/>
        /// <summary>
        /// 2016/05/16 Добавление к выделению множества элементов.
        /// 2016/05/16  Небольшая оптимизация
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="ids"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void AddToSelection(this Selection sel, IEnumerable<ElementId> ids)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }
            if (ids == null)
            {
                throw new ArgumentNullException(nameof(ids));
            }

            foreach (var id in ids)
            {
                // Null or invalid ids in the sequence are skipped by the single-id overload, not
                // rejected.
                AddToSelection(sel, id);
            }
        }
        #endregion

        #region 2.3 из <see cref="ElementSet"/>
        /// <summary>
        /// 2016/05/16 Добавление к выделению множества элементов.
        /// 2016/05/16  Небольшая оптимизация
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="elementSet"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void AddToSelection(this Selection sel,ElementSet elementSet)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }
            if (elementSet == null)
            {
                throw new ArgumentNullException(nameof(elementSet));
            }

            foreach (Element e in elementSet)
            {
                AddToSelection(sel, e);
            }
        }
        #endregion

        #endregion

        #endregion

        #region Очистка выделения элементов модели
        /// <summary>
        /// 2016/05/16 Очистка выделения элементов модели.
        /// </summary>
        /// <param name="sel"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void ClearSelection(this Selection sel)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            // Selecting an empty list is how the selection is cleared.
            sel.SetElementIds(new List<ElementId>());
        }
        #endregion

        #region Количество элементов в выделении модели
        /// <summary>
        /// 2016/05/16 Количество элементов в выделении модели.
        /// </summary>
        /// <param name="sel"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static int Count(this Selection sel)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            var ids = sel.GetElementIds();
            if (ids == null)
            {
                // Returns 0 when the selection returns no collection, rather than throwing.
                return 0;
            }
            return ids.Count;
        }
        #endregion

        #region Получение текущего выделения

        #region 1. <see cref="List{Element}"/> c элементами текущего выделения
        /// <summary>
        /// 2016/05/16 Получение текущего выделения в виде List&lt;Element&gt; c элементами текущего выделения.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static List<Element> SelectionElements(this Selection sel, Document doc)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            // Ids that no longer resolve in doc give null entries in the returned list.
            var selectedElements = sel.GetElementIds().Select(id => doc.GetElement(id));
            return new List<Element>(selectedElements);
        }
        #endregion

        #region 2. <see cref="ElementSet"/> c элементами текущего выделения
        /// <summary>
        /// 2016/05/16 Получение текущего выделения в виде ElementSet c элементами текущего выделения.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static ElementSet SelectionElementSet(this Selection sel, Document doc)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (doc == null)
            {
                throw new ArgumentNullException(nameof(doc));
            }

            var selectedElements = new ElementSet();
            foreach(var id in sel.GetElementIds())
            {
                // Each element is inserted into the same set; the loop builds one set and returns
                // it.
                selectedElements.Insert(doc.GetElement(id)); //not returning a new List. A new Insert method is added that work on the current ElementSet 
            }
            return selectedElements;
        }
        #endregion

        #endregion

        #region Проверка на наличие элемента в выделении
        /// <summary>
        /// 2016/05/16 Проверка на наличие элемента в выделении.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="elem"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static bool SelectionContains(this Selection sel, Element elem)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }

            // Matching uses IntegerValue, not ElementId reference equality.
            return sel.GetElementIds().Any(id => elem.Id.IntegerValue == id.IntegerValue);
        }

        /// <summary>
        /// 2016/05/16 Проверка на наличие Id элемента Id в выделении.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="eId"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static bool SelectionContains(this Selection sel, ElementId eId)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }

            if (eId == null)
            {
                throw new ArgumentNullException(nameof(eId));
            }

            return sel.GetElementIds().Any(id => eId.IntegerValue == id.IntegerValue);
        }
        #endregion

        #region Установка выделения элементов

        #region 1. Установка выделения для одилночного элемента
        /// <summary>
        /// 2016/05/16 Установка выделения для одилночного элемента.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="elem"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void SetSelection(this Selection sel, Element elem)
        {
            // sel is not checked here; the id overload throws ArgumentNullException for it after
            // elem.Id is read.
            if (elem == null)
            {
                throw new ArgumentNullException(nameof(elem));
            }
            SetSelection(sel, elem.Id);
        }

        /// <summary>
        /// 2016/05/16 Установка выделения для одилночного элемента с Id.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="eId"></param>
        /// <exception cref="ArgumentNullException"></exception>
        /// <seealso cref="SetSelection(Autodesk.Revit.UI.Selection.Selection,Autodesk.Revit.DB.Element)"/>
        public static void SetSelection(this Selection sel, ElementId eId)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }
            if (eId == null)
            {
                throw new ArgumentNullException(nameof(eId));
            }
            // Replaces the whole selection with this one id, unlike AddToSelection.
            var eIds = new List<ElementId>();
            eIds.Add(eId);
            sel.SetElementIds(eIds);
        }
        #endregion

        #region 2. Установка выделения для множества элементов
        /// <summary>
        /// 2016/05/16 Установка выделения для множества элементов.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="refs"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void SetSelection(this Selection sel, IEnumerable<Reference> refs)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }
            if (refs == null)
            {
                throw new ArgumentNullException(nameof(refs));
            }
            // References are converted lazily; nulls inside refs fail only when ToList runs in the
            // id overload.
            var ids = refs.Select(reference => reference.ElementId);
            SetSelection(sel, ids);
        }

        /// <summary>
        /// 2016/05/16 Установка выделения для множества элементов.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="elements"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void SetSelection(this Selection sel, IEnumerable<Element> elements)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }
            if (elements == null)
            {
                throw new ArgumentNullException(nameof(elements));
            }

            var ids = elements.Select(elem => elem.Id);
            SetSelection(sel, ids);
        }

        /// <summary>
        /// 2016/05/16 Установка выделения для множества элементов с Id.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="ids"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void SetSelection(this Selection sel, IEnumerable<ElementId> ids)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }
            if (ids == null)
            {
                throw new ArgumentNullException(nameof(ids));
            }

            // ToList forces the lazy sequences passed from the other overloads, so their element
            // lookups run here. Unlike AddToSelection, invalid ids are not filtered.
            sel.SetElementIds(ids.ToList());
        }

        /// <summary>
        /// 2016/05/16 Установка выделения для множества элементов — ElementSet.
        /// </summary>
        /// <param name="sel"></param>
        /// <param name="elementSet"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void SetSelection(this Selection sel, ElementSet elementSet)
        {
            if (sel == null)
            {
                throw new ArgumentNullException(nameof(sel));
            }
            if (elementSet == null)
            {
                throw new ArgumentNullException(nameof(elementSet));
            }

            // Query syntax with an explicit Element type casts each item of the non-generic
            // ElementSet.
            var ids = (from Element elem in elementSet select elem.Id);
            SetSelection(sel, ids);
        }
        #endregion

        #endregion
        #endregion
    }
}
