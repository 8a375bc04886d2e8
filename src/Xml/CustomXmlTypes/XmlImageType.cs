namespace Renlerix.Enterprise.Infrastructure.Xml.CustomXmlTypes {
	using System;
	using System.Drawing;
	using System.IO;
	using Infrastructure.Drawing;
	using System.Drawing.Imaging;

	public class XmlImageType : XmlType {
		public XmlImageType()
			: base(typeof(Image)) {
		}
		public override Object ReadObject(XmlTypeNode node) {
			if (node.Text == "") {
				return null;
			}
			byte[] data = Convert.FromBase64String(node.Text);
			// The stream stays open for the image's lifetime, as GDI+ reads from it on later use.
			MemoryStream memoryStream = new MemoryStream(data);
			return Image.FromStream(memoryStream);
		}

		public override void WriteObject(XmlTypeWriter writer, Object value, XmlWriteParameters parameters) {
			Image image = value as Image;
			if (image == null) {
				return;
			}
			using (MemoryStream memoryStream = new MemoryStream()) {
				try {
					//extremely small images don't save well as Jpeg, so if the image is WAY small, save it as Png
					if (image.Width * image.Height > (48 * 48) && (image.Flags & (int)ImageFlags.HasAlpha) == 0) {
						// If our image has no Alpha Channel save as JPEG, specifically for thumbnails
						using (Bitmap thumbnail = new Bitmap(image.Width, image.Height, PixelFormat.Format24bppRgb)) {
							using (Graphics graphics = Graphics.FromImage(thumbnail)) {
								graphics.DrawImage(image, new Rectangle(new Point(), thumbnail.Size),
												   0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
							}
							thumbnail.SaveJpeg(memoryStream, 100);
						}
					}
					else {
						//If the image does have an Alpha Channel, we can't save as JPEG, so we save as Png
						image.Save(memoryStream, ImageFormat.Png);
					}
				}
				catch {
					//ignore errors for nulls
				}
				var imageData = memoryStream.ToArray();
				writer.WriteBase64(imageData);
			}
		}
	}
}
