/*
 * Resolves a per-application data folder as root\Company\Product from the assembly's company and
 * product attributes, with local application data as the default root and each level created as
 * needed. The three-argument overload uses that folder and can first move a named file there from
 * the temp folder.
 */
using System.IO;
using System.Reflection;

namespace ControlLibrary;

public class AssemblyData {
  //アセンブリから自身が存在すると思われるパスを返す。以下の例は配布者が『Example』で製品名が『Sample』の場合
  //フルトラスト　　　　C:\Users\[user]\AppData\Local\Example\Sample\Version\...
  //部分信頼(配布者用)  C:\Users\[user]\AppData\Local\Example\Sample\Version\...
  //部分信頼(ユーザー)  C:\Users\[user]\AppData\App\Local\=アプリケーションID=\=発行者ID=\Version\...
  //ブラウザー起動     C:\Users\[user]\AppData\Roaming\da2i9tnz.default\waikapps\zjC7DtHBJkGhrl7DQy1R0w\files
  public static string GetFilePath(Assembly asm, string root = "") {
    // Any failure, including a missing attribute, falls through to the catch below and returns the
    // system temp path instead of throwing.
    try {
      //パスのルートディレクトリ
      if (string.IsNullOrEmpty(root)) {
        root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
      }
      //配布者
      var customCompany = Attribute.GetCustomAttribute(asm, typeof(AssemblyCompanyAttribute)) as AssemblyCompanyAttribute;
      if (customCompany == null) {
        throw new ArgumentException("Company-key Error!!");
      }
      // Example: root C:\Data with company Example and product Sample yields
      // C:\Data\Example\Sample.
      var path = Path.Combine(root, customCompany.Company);
      if (!Directory.Exists(path)) {
        Directory.CreateDirectory(path);
      }
      //製品名
      var customProduct = Attribute.GetCustomAttribute(asm, typeof(AssemblyProductAttribute)) as AssemblyProductAttribute;
      if (customProduct == null) {
        throw new ArgumentException("Product-key Error!!");
      }
      path = Path.Combine(path, customProduct.Product);
      if (!Directory.Exists(path)) {
        Directory.CreateDirectory(path);
      }
      return path;
    }
    catch (Exception) {
      return Path.GetTempPath();
    }
  }
  /// <summary>
  /// When load is true, strFile is moved from the temp folder only if it exists there and no file
  /// of that name is already at the destination. Move errors are ignored, and the folder path is
  /// returned either way.
  /// </summary>
  public static string GetFilePath(Assembly asm, string strFile, bool load) {
    var path = GetFilePath(asm, "");
    if (load) {
      try {
        var src = new FileInfo(Path.Combine(Path.GetTempPath(), strFile));
        if (src.Exists) {
          var dst = Path.Combine(path, strFile);
          if (!new FileInfo(dst).Exists) {
            src.MoveTo(dst);
          }
        }
      }
      catch {
      }
    }
    return path;
  }
}
