/*
 * Bit flags for an image stamp's mouse state, marking which edges are being resized along with
 * hover and capture.
 */
using System;
using Draverio.Common.Core;
using System.Windows;
using Draverio.Common.XamlUtils;
using Draverio.Common.Base;

namespace Draverio.MarkDown.ImageRedraws
{
    [Flags()]
    public enum Enum_MMDImageStampMouseStatus
    {
        None = 0,
        ResizeLeft = 0x01,
        ResizeRight = 0x02,
        ResizeTop = 0x04,
        ResizeBottom = 0x08,
        /// <summary>
        /// Resize is the OR of all four edge bits and can be used as a mask.
        /// </summary>
        Resize = 0xf,
        IsMouseOver = 0x10,
        IsMouseCaptured = 0x20,
    }
}
