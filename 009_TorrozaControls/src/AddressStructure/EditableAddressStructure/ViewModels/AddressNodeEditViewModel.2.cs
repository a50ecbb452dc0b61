/*
 * Edits one address node for a dialog. The constructor copies the node's fields into editable
 * properties, and the Name setter records validation errors as each value is assigned.
 * AcceptChange then writes every field back to the node, which the caller also holds, before the
 * caller-supplied delegate decides whether the name is acceptable.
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
        /// <summary>
        /// Receives the node already holding the new values, and returning false marks the name as
        /// existing. It may be null.
        /// </summary>
        private readonly Func<IAddressNode, bool> _externalValidateName;
        private readonly string _oldName;
        private readonly bool _isNew;

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;

                // Clearing first makes each assignment start fresh, which also drops a NameIsExist
                // error left by an earlier AcceptChange. Empty and over-200 cannot both hold: ""
                // gets the null-value message, and a 201-character name gets the length one.
                RemoveError("Name");

                if (string.IsNullOrEmpty(_name))
                {
                    AddError("Name", LanguageManager.String("MessageNullValueValidation"));
                }

                if (_name != null && _name.Length > 200)
                {
                    AddError("Name", LanguageManager.String("MessageLengthGreaterThen200"));
                }

                RaisePropertyChanged("Name");
            }
        }

        public AddressNodeTypes AddressType { get; set; }

        public AddressNodeTypes[] AddressTypes { get; private set; }

        public string Comment { get; set; }

        public string Owner { get; set; }

        public bool CanCommentEdit
        {
            get { return AddressType != AddressNodeTypes.Route; }
        }

        public bool CanOwnerEdit
        {
            get { return AddressType == AddressNodeTypes.Organization; }
        }

        public AddressNodeEditViewModel(IAddressNode addressNode, Func<IAddressNode, bool> validateName, bool isNew = false)
        {
            if (addressNode == null)
            {
                throw new ArgumentNullException("addressNode");
            }

            _addressNode = addressNode;

            _externalValidateName = validateName;

            _isNew = isNew;

            // For a new node nothing is copied, so Name stays null and its setter never runs here.
            // No error is recorded until a name is assigned.
            if (!isNew)
            {
                _oldName = _addressNode.Name;

                Name = _addressNode.Name;

                Comment = _addressNode.Comment;

                Owner = _addressNode.Owner;
            }

            AddressType = _addressNode.Type;

            // Lists every enum value in declaration order.
            AddressTypes = Enum.GetValues(typeof (AddressNodeTypes)).Cast<AddressNodeTypes>().ToArray();
        }

        public bool AcceptChange()
        {
            if (!Validate())
            {
                return false;
            }

            _addressNode.Name = Name;

            _addressNode.Type = AddressType;

            _addressNode.Comment = Comment;

            _addressNode.Owner = Owner;


            // Only an existing node whose name is unchanged skips the external check. A new node
            // is always checked when a delegate exists.
            if (!_isNew && _oldName == Name)
            {
                return true;
            }

            if (_externalValidateName == null)
            {
                return true;
            }

            bool isSucceed = _externalValidateName(_addressNode);
            if (!isSucceed)
            {
                AddError("Name", LanguageManager.String("NameIsExist"));
                RaisePropertyChanged("Name");
            }

            return isSucceed;
        }
    }
}
