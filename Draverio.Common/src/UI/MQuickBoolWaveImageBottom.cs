/*
 * Draws a one-pixel-tall strip marking where the parent box's core data reaches at least 1. The
 * parent box is found when the image loads and dropped when it unloads; every update method
 * returns early while it is missing. UpdateBitmap redraws through UpdateBitmapForce only when the
 * width, the logical viewport or the core's modified flag calls for it. UpdateBitmapForce then
 * asks the core for the min and max across each pixel column and writes the row into a
 * WriteableBitmap. UpdateTransform then scales and clips that image to the parent's current
 * logical viewport.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
namespace Draverio.Common.UI{
	internal class MQuickBoolWaveImageBottom : Image{
		public MQuickBoolWaveImageBottom()	{
			parent=null;
			// The bitmap is 2000 pixels wide and one row high; the buffer holds 2000 * 4 Bgra32
			// bytes, so one row fills the whole stride.
			bitmap=new WriteableBitmap(2000,1,96,96,PixelFormats.Bgra32,null);
			logicalviewport=new Rect(0,0,100,100);
			buffer=new byte[8000];
			stride=8000;
			Source=bitmap;
			Stretch=Stretch.None;
			Loaded+=OnLoaded;
			Unloaded+=OnUnloaded;
		}//constructor

		private void ClearPixels(){
			Array.Clear(buffer,0,buffer.Length);
		}//ClearPixels
		private void SetPixel(int ix,int iy,byte a,Color c){
			// Byte offset of the pixel; for example ix=3, iy=0 gives p=12, and its B, G, R and A
			// bytes sit at 12 to 15.
			int p=iy*stride+ix*4;
			// Alpha is the colour's own alpha scaled by a; for example c.A=200 with a=255 keeps
			// 200.
			buffer[p+3]=(byte)(c.A*a/255);
			buffer[p+2]=c.R;
			buffer[p+1]=c.G;
			buffer[p+0]=c.B;
		}//SetPixel

		public void UpdateBitmap(){
			if(parent==null){
				return;
			}//if parent==null
			if(parent.IsFreezed){
				return;
			}//if parent.IsFreezed
			MQuickTendencyPath core=parent.Core;
			if(core==null){
				return;
			}
			bool modified=false;
			double actualwidth=parent.ActualWidth-parent.Padding.Left-parent.Padding.Right;
			double actualheight=1;
			if(actualwidth<0||actualheight<0){
				return;
			}//if(actualwidth<0||actualheight<0)
			// Any single changed input is enough to force a redraw.
			modified|=bitmap==null;
			modified|=bitmap!=null&&actualviewport .Width!=actualwidth ;
			modified|=bitmap!=null&&actualviewport .Height!=actualheight;
			modified|=logicalviewport!=parent.LogicalViewport ;
			modified|=core.IsModified;
			if(!modified){
				return;
			}
			UpdateBitmapForce();
		}//UpdateBitmap
		public void UpdateBitmapForce(){
			if(parent==null){
				return;
			}//if parent==null
			if(parent.IsFreezed){
				return;
			}//if parent.IsFreezed
			MQuickTendencyPath core=parent.Core;
			if(core==null){
				return;
			}//if(core==null)
			double actualwidth=parent.ActualWidth-parent.Padding.Left-parent.Padding.Right;
			double actualheight=1;
			if(actualwidth<0||actualheight<0){
				return;
			}//if(actualwidth<0||actualheight<0)
			logicalviewport=parent.LogicalViewport;
			actualviewport=new Rect(0,0,actualwidth,actualheight);
			// Capping the width at 1999 keeps sizex at most 2000, which fits the bitmap width and
			// the buffer.
			actualviewport.Width =Math.Min(actualviewport.Width ,1999);
			actualviewport.Height=Math.Min(actualviewport.Height,999);
			int sizex=(int)actualviewport.Width+1;
			int sizey=1;
			ClearPixels();
			Color color=System.Windows.Media.Colors.Black;
			if(core.Foreground is SolidColorBrush){
				color=((SolidColorBrush)core.Foreground).Color;
			}//if(core.Foreground is SolidColorBrush)
			for(int ix=0;ix<sizex;ix++){
				// Each column covers an equal slice of the logical range; for example X=0,
				// Width=100 and sizex=50 give column 2 the span 4 to 6.
				double offsetx1=logicalviewport.X+logicalviewport.Width*ix/sizex;
				double offsetx2=logicalviewport.X+logicalviewport.Width*(ix+1)/sizex;
				double minimal;
				double maximal;
				bool boolean=core.GetMinAndMax(offsetx1,offsetx2,out minimal,out maximal);
				if(!boolean){
					continue;
				}
				// Columns with no data or with a max below 1 keep the zeroed, transparent bytes
				// from ClearPixels.
				if(maximal<1){
					continue;
				}//if(maximal<1)
				SetPixel(ix,0,255,color);
			}//ix:logical
			Int32Rect rect=new Int32Rect(0,0,sizex,sizey);
			bitmap.Lock();
			bitmap.AddDirtyRect(rect);
			bitmap.WritePixels(rect,buffer,stride,0,0);
			bitmap.Unlock();
			UpdateTransform();
		}//UpdateBitmapForce
		public void UpdateTransform(){
			if(parent==null){
				return;
			}//if parent==null
			Rect viewport=parent.LogicalViewport;
			// This maps the viewport used for the last render onto the parent's current viewport,
			// so a pan or zoom shows at once and is only redrawn on the next update.
			double fitx=actualviewport.Width /logicalviewport.Width ;
			double fity=actualviewport.Height/logicalviewport.Height;
			viewport.X-=logicalviewport.X;
			viewport.Y-=logicalviewport.Y;
			viewport.X*=fitx;
			viewport.Width*=fitx;
			viewport.Height*=fity;
			viewport.Y=actualviewport.Height-viewport.Y-viewport.Height;
			double scalex=actualviewport.Width /viewport.Width ;
			double scaley=actualviewport.Height/viewport.Height;
			double transx=-viewport.X*scalex;
			double transy=0;
			MatrixTransform transform=new MatrixTransform(scalex,0,0,scaley,transx,transy);
			RenderTransform=transform;
			Clip=new RectangleGeometry(viewport);
		}//UpdateTransform

		private void OnLoaded(object sender,RoutedEventArgs e){
			// Until this runs, or after unloading, parent is null and every update does nothing.
			parent=this.FindAncestor<MQuickBoolWaveBox >();
		}//OnLoaded
		private void OnUnloaded(object sender,RoutedEventArgs e){
			parent=null;
		}//OnUnloaded

		private MQuickBoolWaveBox parent;
		private WriteableBitmap bitmap;
		private Rect logicalviewport;
		private Rect actualviewport;
		private byte[] buffer;
		private int stride;
	}//class MQuickBoolWaveImageBottom
}//namespace Draverio.Common.UI
