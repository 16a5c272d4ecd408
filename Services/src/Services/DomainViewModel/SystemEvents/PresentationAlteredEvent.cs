/*
 * Event arguments naming the view model whose presentation changed. The value is any IViewModel,
 * set at construction and replaceable through TreeNodeViewModel.
 */
using System;
using IxvaTro.DomainViewModel.Interfaces;

namespace Services.DomainViewModel.SystemEvents
{
    public class PresentationAlteredEvent : EventArgs
    {
        private IViewModel childTreeNode;

        public PresentationAlteredEvent(IViewModel aNodeViewModel)
        {
            TreeNodeViewModel = aNodeViewModel;
        }

        public IViewModel TreeNodeViewModel
        {
            get { return childTreeNode; }
            set { childTreeNode = value; }
        }
    }
}
