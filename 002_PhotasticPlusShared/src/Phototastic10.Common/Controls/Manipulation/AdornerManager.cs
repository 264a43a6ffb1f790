/*
 * Keeps the set of adorners created for registered shapes and looks them up by the shape they
 * adorn. AddShape asks the factory for an adorner. Lookups and visibility changes filter the set
 * by AdornedShape. RemoveShape and Dispose both remove and dispose the matching adorners through
 * RemoveAdorners, and Dispose does its work only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Phototastic.Common.CollageControls;
using Phototastic.Common.CollageControls.Adorners;
using Galdaria.Common.Portable.Helpers;

namespace Phototastic10.Common.Controls.Manipulation
{
    public class AdornerManager : IShapeRegister, IDisposable
    {
        private readonly IAdornerFactory _adornerFactory;
        /// <summary>
        /// A hash set, so adding the same adorner instance twice keeps one entry. Every lookup
        /// scans it linearly by AdornedShape.
        /// </summary>
        private readonly ISet<IAdorner> _adorners;

        #region IDisposable Support

        private IsDisposedHelper _isDisposedHelper = new IsDisposedHelper();

        #endregion

        public AdornerManager(IAdornerFactory adornerFactory)
        {
            _adornerFactory = adornerFactory;
            _adorners = new HashSet<IAdorner>();
        }

        #region IShapeRegister implementation

        public void AddShape(IShape shape)
        {
            // The factory may return null for shapes that take no adorner, and those shapes are
            // simply not tracked.
            var adorner = _adornerFactory.GetAdornerForShape(shape);
            if (adorner != null)
                _adorners.Add(adorner);
        }

        public IAdorner GetAdorner(IShape shape)
        {
            // If a shape has several adorners, which one comes first depends on hash set order.
            // The generic SetAdornerVisibility picks a specific adorner type instead.
            return GetAdorners(shape).FirstOrDefault();
        }

        public void SetAdornerVisibility(IShape shape, bool showState)
        {
            GetAdorners(shape).FirstOrDefault()?.ShowAdorner(showState);
        }

        public void SetAdornerVisibility<T>(IShape shape, bool showState) where T: IAdorner
        {
            var adorner = GetAdorners(shape).OfType<T>().FirstOrDefault();
            if (adorner == null)
                return;

            adorner.ShowAdorner(showState);
        }

        public void RemoveShape(IShape shape)
        {
            // ToList takes a snapshot because RemoveAdorners removes from _adorners while looping.
            // Enumerating the set lazily during that removal would throw.
            var adorners = _adorners.Where(a => a.AdornedShape == shape).ToList();
            RemoveAdorners(adorners);
        }

        #endregion

        private IEnumerable<IAdorner> GetAdorners(IShape shape)
        {
            return _adorners.Where(a => a.AdornedShape == shape);
        }

        #region IDisposable Implementation

        public void Dispose()
        {
            // The helper reports whether Dispose already ran, so a second call returns at once
            // instead of disposing the adorners again.
            if(_isDisposedHelper.CheckIsDisposedAndSet())
                return;

            var adorners = _adorners.ToList();
            RemoveAdorners(adorners);
            _adorners.Clear();
        }

        private void RemoveAdorners(List<IAdorner> adorners)
        {
            foreach (var adorner in adorners)
            {
                _adorners.Remove(adorner);
                adorner.Dispose();
            }
        }

        #endregion
    }
}
