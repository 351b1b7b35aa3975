using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using CMIntegrator.Models;
using CMIntegrator.ViewModels;
using Livet.EventListeners;
using Livet.Messaging;
using Livet.Messaging.Windows;
using Xunit;

namespace Tests.Livet
{
    /// <summary>
    /// The Livet stand-in's rules as CMIntegrator's own models and view models use them:
    /// property notification, listeners, command can-execute and the messages to the view.
    /// </summary>
    public class LivetCallersTests
    {
        /// <summary>
        /// A view model whose OK button is enabled only when Ready (CanExecuteOK overridden as the dialogs do).
        /// </summary>
        private class GatedCamAddViewModel : CamPatternCamAddViewModel
        {
            public bool Ready { get; set; }

            protected override bool CanExecuteOK()
            {
                return Ready;
            }
        }

        [Fact]
        public void ViewModelPropertyChanges_ReachListenerHandler_UntilDisposed()
        {
            var vm = new CamPatternCamCopyViewModel();
            var names = new List<string>();
            var listener = new PropertyChangedEventListener(vm);
            listener.RegisterHandler((sender, e) =>
            {
                Assert.Same(vm, sender);
                names.Add(e.PropertyName);
            });

            vm.SrcCamNumber = 3;
            vm.SrcCamNumber = 3;    // same value: no notification
            vm.DestCamNumber = 5;
            listener.Dispose();
            vm.ID = 2;              // after Dispose: not heard

            Assert.Equal(new[] { "SrcCamNumber", "DestCamNumber" }, names);
        }

        [Fact]
        public void ModelNotifiesItsPropertyOnChangeOnly()
        {
            var axis = new AxisTypeSetting { AxisNo = 4 };
            var names = new List<string>();
            ((INotifyPropertyChanged)axis).PropertyChanged += (sender, e) => names.Add(e.PropertyName);

            axis.IsEncordor = true;
            axis.IsEncordor = true;
            axis.IsEncordor = false;

            Assert.Equal(new[] { "IsEncordor", "IsEncordor" }, names);
        }

        [Fact]
        public void OkCommand_FollowsCanExecuteOK_AndTellsBoundControls()
        {
            var vm = new GatedCamAddViewModel();
            ICommand ok = vm.OkCommand;
            int changed = 0;
            ok.CanExecuteChanged += (sender, e) => changed++;

            Assert.False(ok.CanExecute(null));
            vm.Ready = true;
            vm.OkCommand.RaiseCanExecuteChanged();

            Assert.Equal(1, changed);
            Assert.True(ok.CanExecute(null));
            Assert.True(vm.ExitCommand.CanExecute);
        }

        [Fact]
        public void OkCommand_TakesTheChosenCam_AndAsksTheViewToCloseTheWindow()
        {
            var vm = new CamPatternCamAddViewModel { AddableCamNumbers = new List<int> { 4, 7, 9 }, ID = 1 };
            var messages = new List<InteractionMessage>();
            vm.Messenger.Raised += (sender, e) => messages.Add(e.Message);

            ((ICommand)vm.OkCommand).Execute(null);

            Assert.True(vm.Result);
            Assert.Equal(7, vm.AddCamNumber);
            var close = Assert.IsType<WindowActionMessage>(Assert.Single(messages));
            Assert.Equal(WindowAction.Close, close.Action);
            Assert.Null(close.MessageKey);
        }
    }
}
