/*
 * Attribute that tags a class with grid display hints: an edit flag, a drop-down flag and the
 * drop-down entries.
 */
using System;

namespace MTImportConfig.Regular.RegularAttribute
{
    /// <summary>
    /// Several instances may sit on one class, and inherited attribute lookups on subclasses do not
    /// pick it up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class AttributeForDataGridView : System.Attribute
    {
        private bool _canEdit;
        private bool _isDropDownList;
        private string[] _dropDownList;

        /// <summary>
        /// 是否允许编辑
        /// </summary>
        public bool CanEdit
        {
            get { return _canEdit; }
            set { _canEdit = value; }
        }

        /// <summary>
        /// 是否为下拉列表
        /// </summary>
        public bool IsDropDownList
        {
            get { return _isDropDownList; }
            set { _isDropDownList = value; }
        }

        /// <summary>
        /// 下拉菜单集合
        /// </summary>
        public string[] DropDownList
        {
            get { return _dropDownList; }
            set { _dropDownList = value; }
        }

        /// <summary>
        /// Leaves DropDownList null, so readers must allow for null.
        /// </summary>
        public AttributeForDataGridView(bool canEdit, bool isDropDownList)
        {
            _canEdit = canEdit;
            _isDropDownList = isDropDownList;
        }

        /// <summary>
        /// The array reference is kept as given, not copied.
        /// </summary>
        public AttributeForDataGridView(bool canEdit, bool isDropDownList, string[] dropDownList)
        {
            _canEdit = canEdit;
            _isDropDownList = isDropDownList;
            _dropDownList = dropDownList;
        }
    }
}
