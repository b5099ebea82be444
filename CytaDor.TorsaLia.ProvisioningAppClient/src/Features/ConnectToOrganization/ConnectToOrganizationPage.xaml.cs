/*
 * Code-behind for a page where a provisioning code is typed into separate text boxes named code0,
 * code1 and onward, with the view model as the data context. Once the page has loaded, each such
 * box gets a paste handler that replaces the normal paste. A single pasted character fills that
 * box and moves focus on. A paste as long as the whole code is broadcast through the default
 * weak-reference messenger instead.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using CytaDor.TorsaLia.ProvisioningAppClient.Messages;
using CytaDor.TorsaLia.ProvisioningAppShared.Library.Client;
using alroZa.Core.Logging;

namespace CytaDor.TorsaLia.ProvisioningAppClient.Features.ConnectToOrganization
{
   public partial class ConnectToOrganizationPage : Page
   {
      private readonly ILog _log;

      /// <summary>
      /// View model for the step where the user names a meeting room. The Loaded and Unloaded
      /// commands switch message reception on and off and report the view's lifetime to the UI
      /// state. NextClicked first checks the name's UTF-8 byte length locally and then asks the
      /// provisioning service. A valid name is saved in app state and reported through RoomCreated,
      /// while a rejected one sets ErrorCode and the InvalidName state. An exception shows an error
      /// whose command, HandleError, retries the validation. Analytics events are sent
      /// fire-and-forget, so they never delay or fail the flow.
      /// </summary>
      public ConnectToOrganizationPage(ConnectToOrganizationViewModel viewModel, ILog log)
      {
         InitializeComponent();
         base.DataContext = viewModel;
         _log = log;
      }

      private void AddPasteCommandSupport()
      {
         // Indices that have no matching TextBox in the page's name scope are skipped without
         // error, so fewer boxes than the code length is tolerated.
         for (int i = 0; i < Constants.ProvisioningCodeLength; i++)
         {
            if (FindName("code" + i) is TextBox textBox)
            {
               DataObject.AddPastingHandler(textBox, PasteHandler);
            }
         }
      }

      private void PageLoaded(object sender, RoutedEventArgs e)
      {
         AddPasteCommandSupport();
      }

      private void PasteHandler(object sender, DataObjectPastingEventArgs e)
      {
         // Any other sender is ignored, and its paste goes ahead as usual.
         if (!(sender is TextBox textBox) || !textBox.Name.StartsWith("code"))
         {
            return;
         }

         // The default paste is cancelled first, so that raw clipboard text never lands in a box,
         // even when the clipboard holds nothing usable.
         e.CancelCommand();
         if (!e.DataObject.GetDataPresent(typeof(string)))
         {
            return;
         }

         try
         {
            if (e.DataObject.GetData(typeof(string)) is string text)
            {
               // Text is trimmed before its length is checked, so " a " counts as one character
               // and the box gets "A"; a paste of any other length inserts nothing.
               if (text.Trim().Length == 1)
               {
                  textBox.Text = text.Trim().ToUpper(CultureInfo.InvariantCulture);
                  textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Right));
               }
               else if (text.Trim().Length == Constants.ProvisioningCodeLength)
               {
                  // The message carries the pasted text upper-cased but not trimmed.
                  WeakReferenceMessenger.Default.Send(new ProvisioningCodePastedMessage(text.ToUpper(CultureInfo.InvariantCulture)));
               }
            }
         }
         catch (Exception exception)
         {
            _log.Error(exception, "Exception when processing pasted provisioning code");
            e.CancelCommand();
         }
      }
   }
}
