/*
 * Backs an edit form for one address node: Name is checked as it is set (required, at most 200
 * characters), with errors kept per property by the base class. The constructor copies the node's
 * fields unless it is new, and AcceptChange validates, writes every field back to the node, then
 * asks an optional callback whether the name is acceptable.
 */
using System;
using System.Linq;
using Torroza.Assets.Languages;
using Torroza.Controls.Mvvm;
using Torroza.Models.Routes;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels
{
    internal class AddressNodeEditViewModel : ValidateViewModelBase
    {
        private readonly IAddressNode _addressNode;
        private string _name;
        private readonly Func<IAddressNode, bool> _externalValidateName;
        private readonly string _oldName;
        private readonly bool _isNew;
        public string Name
        {
            get { return _name; }
            // Old Name errors are cleared first so each assignment leaves only the current ones; a
            // null or empty value gets the required message, and a 201-character value gets the
            // length message.
            set
            {
                _name = value;
                RemoveError("Name");
                if (string.IsNullOrEmpty(_name)) AddError("Name", LanguageManager.String("MessageNullValueValidation"));
                if (_name != null && _name.Length > 200) AddError("Name", LanguageManager.String("MessageLengthGreaterThen200"));
                RaisePropertyChanged("Name");
            }
        }
        public AddressNodeTypes AddressType { get; set; }
        public AddressNodeTypes[] AddressTypes { get; private set; }

        public string Comment { get; set; }

        public string Owner { get; set; }

        public bool CanCommentEdit { get { return AddressType != AddressNodeTypes.Locality; } }

        public bool CanOwnerEdit { get { return AddressType == AddressNodeTypes.Local; } }

        public bool ShowNameTooltip { get { return AddressType == AddressNodeTypes.Street; } }
        public AddressNodeEditViewModel(IAddressNode addressNode, Func<IAddressNode, bool> validateName, bool isNew = false)
        {
            if (addressNode == null) throw new ArgumentNullException("addressNode");
            _addressNode = addressNode;
            _externalValidateName = validateName;
            _isNew = isNew;
            // For a new node, Name, Comment and Owner stay null and Name is never assigned here,
            // so the setter's checks do not run in the constructor.
            if (!isNew)
            {
                _oldName = _addressNode.Name;
                Name = _addressNode.Name;
                Comment = _addressNode.Comment;
                Owner = _addressNode.Owner;
            }

            AddressType = _addressNode.Type;


            AddressTypes = Enum.GetValues(typeof(AddressNodeTypes)).Cast<AddressNodeTypes>().ToArray();
        }

        public bool AcceptChange()
        {
            if(!Validate()) return false;
            _addressNode.Name = Name;
            _addressNode.Type = AddressType;
            _addressNode.Comment = Comment;
            _addressNode.Owner = Owner;
            // The node is already updated at this point, so a name rejected below still leaves the
            // new values on it; an existing node whose name equals the old one, e.g. renamed back,
            // skips the callback.
            if (!_isNew && _oldName == Name) return true;
            if (_externalValidateName == null) return true;
            var result = _externalValidateName(_addressNode);
            if (!result)
            {
                AddError("Name",LanguageManager.String("NameIsExist"));
                RaisePropertyChanged("Name");
            }

            return result;
        }
    }
}
