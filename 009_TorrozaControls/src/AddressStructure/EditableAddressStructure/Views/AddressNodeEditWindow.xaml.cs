/*
 * Provides a modal-style dialog that edits or creates an address node through
 * AddressNodeEditViewModel, passing in the name-validation delegate. The title depends on whether
 * the node is new. Accept closes the window only when the view model reports that the change was
 * applied. Cancel and Escape close it with a false dialog result, and the view model is cleaned up
 * on close.
 */
using Torroza.Assets.Languages;
using Torroza.Controls.AddressStructure.EditableAddressStructure.ViewModels;
using Torroza.Models.Routes;
using System;
using System.Windows;
using System.Windows.Input;

namespace Torroza.Controls.AddressStructure.EditableAddressStructure.Views
{
    /// <summary>
    /// Interaction logic for AddressNodeEditWindow.xaml
    /// Представление владение свойствами для узла адресной структуры
    /// </summary>
    public partial class AddressNodeEditWindow : Window
    {
        internal AddressNodeEditViewModel ViewModel
        {
            get { return DataContext as AddressNodeEditViewModel; }
            private set { DataContext = value; }
        }

        /// <summary>
        /// создает представление для добавления нового узла
        /// </summary>
        /// <param name="addressNode">адресный узел</param>
        /// <param name="validateName">Проверка названия узла</param>
        /// <param name="isNew">Добавление нового узла</param>
        public AddressNodeEditWindow(IAddressNode addressNode, Func<IAddressNode, bool> validateName, bool isNew = false)
        {
            InitializeComponent();

            // The window is owned by the application's main window, so it opens in front of it.
            Owner = Application.Current.MainWindow;

            ViewModel = new AddressNodeEditViewModel(addressNode, validateName, isNew);

            if (isNew)
            {
                Title = GetNewTitle(ViewModel.AddressType);
            }
            else
            {
                // The format puts the localized node type first. For example, a Building node
                // shows the localized "Building" text, then " - ", then the EditTitleWindows text.
                Title = string.Format("{1} - {0}", LanguageManager.String("EditTitleWindows"), LanguageManager.String(ViewModel.AddressType.ToString()));
            }

            NameTextBox.Focus();
   
        }

        /// <summary>
        /// Each of the four node types has its own localized "add" title. Any other value gives an
        /// empty title.
        /// </summary>
        private string GetNewTitle(AddressNodeTypes addressNodeTypes)
        {
            switch (addressNodeTypes)
            {
                case AddressNodeTypes.Group:
                return LanguageManager.String("AddGroup");

                case AddressNodeTypes.Building:
                return LanguageManager.String("AddBuilding");
               
                case AddressNodeTypes.Staircase:
                return LanguageManager.String("AddStaircase");
                    
                case AddressNodeTypes.Local:
                return LanguageManager.String("AddLocal");
                    
                default:
                    return string.Empty;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.Cleanup();
            }

            base.OnClosed(e);
        }

        private void AcceptButton_OnClick(object sender, RoutedEventArgs e)
        {
            // If AcceptChange returns false, the window stays open so the user can correct the
            // input.
            if (ViewModel.AcceptChange())
            {
                DialogResult = true;
                Close();
            }
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Escape goes through the Cancel handler, so it behaves exactly like the Cancel button.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                CancelButton_OnClick(this, e);
            }

            base.OnKeyDown(e);
        }
    }
}
