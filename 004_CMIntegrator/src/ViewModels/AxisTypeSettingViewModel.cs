/*
 * Binds two lists of axis type check boxes, one for real axes and one for virtual axes, for an
 * axis type settings dialog. The constructor takes both lists from App.Doc, and the property
 * setters raise change notices. OK and Exit both only run the base exit path.
 */
using System.Collections.Generic;

using CMIntegrator.Views;
using CMIntegrator.Models;
using CMIntegrator.Common;
using System.Windows;


namespace CMIntegrator.ViewModels
{
    public class AxisTypeSettingViewModel : AxisViewModelBase
    {
        List<AxisTypeSetting> m_CheckBoxes_RealAxes = new List<AxisTypeSetting>();
        public List<AxisTypeSetting> CheckBoxes_RealAxes
        {
            get
            {
                return m_CheckBoxes_RealAxes;
            }
            set
            {
                // List comparison is by reference, so assigning the same list instance again
                // raises no change notice.
                if (m_CheckBoxes_RealAxes == value)
                    return;
                m_CheckBoxes_RealAxes = value;
                RaisePropertyChanged("CheckBoxes_RealAxes");
            }
        }

        List<AxisTypeSetting> m_CheckBoxes_VirtualAxes = new List<AxisTypeSetting>();
        public List<AxisTypeSetting> CheckBoxes_VirtualAxes
        {
            get
            {
                return m_CheckBoxes_VirtualAxes;
            }
            set
            {
                if (m_CheckBoxes_VirtualAxes == value)
                    return;
                m_CheckBoxes_VirtualAxes = value;
                RaisePropertyChanged("CheckBoxes_VirtualAxes");
            }
        }

        public AxisTypeSettingViewModel()
        {
            // The list instances returned by App.Doc replace the empty lists from the field
            // initializers, and no copy is made here.
            CheckBoxes_RealAxes = App.Doc.AxisType_RealAxes;
            CheckBoxes_VirtualAxes = App.Doc.AxisType_VirtualAxes;
        }

        protected override void ExecuteOK()
        {
            base.ExecuteExit();
        }

        protected override void ExecuteExit()
        {
            base.ExecuteExit();
        }
    }   
}
