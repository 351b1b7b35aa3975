/*
 * Forwards selection changes from a list of axis items as one AxisSelectChange event. A derived
 * class passes an AxisBaseList to AddListerHandler, which wraps each item in a Livet
 * PropertyChangedEventListener routed to axis_PropertyChanged. That handler raises
 * AxisSelectChange only for "IsSelected" changes, and only when a subscriber exists. Dispose calls
 * RemoveListerHandler, which disposes every listener collected so far.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;

using Livet.EventListeners;
using CMIntegrator.Models;
using System.ComponentModel;

namespace CMIntegrator.ViewModels
{
    public class AxisViewModelBase : ViewModelBase
    {
        public AxisViewModelBase()
        {
        }

        //今どの軸が選択状態か 個々のListのイベントで変更
        private List<PropertyChangedEventListener> m_listnerList = new List<PropertyChangedEventListener>();

        #region EventHandler

        //各軸の選択状態が変更されたとき
        public event EventHandler AxisSelectChange;

        #endregion

        #region Function

        protected override void Dispose(bool disposing)
        {
            // The stored listeners are disposed before the base disposal, so the axis items stop
            // calling axis_PropertyChanged on this object.
            RemoveListerHandler();
            base.Dispose(disposing);
        }

        //イベントリスナーを追加
        protected virtual void AddListerHandler(AxisBaseList list)
        {
            foreach(AxisBase item in list)
            {
                PropertyChangedEventListener pcel = new PropertyChangedEventListener(item);
                pcel.RegisterHandler(new PropertyChangedEventHandler(axis_PropertyChanged));
                m_listnerList.Add(pcel);
            }
        }

        //イベントリスナーを削除
        protected virtual void RemoveListerHandler()
        {
            foreach(PropertyChangedEventListener listener in m_listnerList)
            {
                listener.Dispose();
            }
        }

        #endregion

        #region Event

        //各軸の選択状態が変更されたイベント
        protected virtual void axis_PropertyChanged(object sender,PropertyChangedEventArgs e)
        {
            // Neither the sender nor the changed axis is passed on; subscribers get this view
            // model and empty EventArgs, so they must read the selection state themselves.
            if(e.PropertyName == "IsSelected" && AxisSelectChange != null)
            {
                //イベント発火
                AxisSelectChange(this, new EventArgs());
            }
        }
        #endregion
    }
}
