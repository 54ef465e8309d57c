namespace Draverio.Common.Properties {
    /// <summary>
    ///   指定されたロケールの文字列などを検索するための、型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して ResGen
    // を実行し直すか、または VS プロジェクトをビルドし直します。
    public partial class Resources {
        
        /// <summary>
        ///   3014：数値の範囲を超過しました。
        ///データが初期化されます。よろしいですか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3014 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3014", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3015：該当ファイルをエディタで開いているため、アクセスできません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3015 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3015", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3016：操作を実行できません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3016 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3016", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3017：操作を実行できません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3017 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3017", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3018：プロジェクトパスの保存を失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3018 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3018", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3019：モジュールサーチを失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3019 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3019", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3020：該当機器がExセッティングをサポートしていないため、リセットできません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3020 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3020", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3021：同期状態が不安定のため切り替えできません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3021 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3021", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3022：ESC設定を失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3022 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3022", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3023：エンコーダのビット数で計算エラーが発生しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3023 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3023", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3024：エンコーダの1回転の送り量に変更できねため計算エラーが発生しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3024 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3024", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3025：エンコーダのパルス数で計算エラーが発生しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3025 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3025", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3026：機構構成モデル：最大同時速度超過 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3026 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3026", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3027：目標位置の計算が失敗している に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3027 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3027", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3028：位置パラメータを超過 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3028 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3028", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3029：エンコーダのパルス数で0より小さい数値に計算エラーが発生しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3029 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3029", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3030：エンコーダパルス数計算値が有効な変換値を超過しています に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3030 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3030", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3031：位置決め完了の計算が失敗しています に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3031 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3031", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3032：コピーリソースを失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3032 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3032", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3033：ファイルはすでに存在するため、上書きしますか? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3033 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3033", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3034：加速時間が長すぎます に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3034 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3034", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3035：速度の目標値が大きすぎます に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3035 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3035", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3036：減速時間が長すぎます に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3036 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3036", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3037：加速時間が長すぎます に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3037 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3037", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3038：速度の目標値が大きすぎます に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3038 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3038", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3039：減速時間が長すぎます に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3039 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3039", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3040：ビット数6の該当機器は現在の面圧制御FB使用上限数量を超えました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3040 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3040", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3041：ビット数6の該当機器は現在の位置制御FB使用上限数量を超えました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3041 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3041", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3042：インストラクション編集上限数量を超えました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3042 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3042", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3043：コピー先ファイルに書き込み権限がありません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3043 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3043", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3044：名前空間の入力値と現在のプロジェクトのン名前空間が重複しています に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3044 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3044", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3045：名前空間の入力値と現在のプロジェクトのプロジェクト名が重複しています に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3045 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3045", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3046：位置決め完了の計算が失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3046 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3046", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3047：保存プロセスに失敗しました。ファイルが閉じなく保護されているかもしれません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3047 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3047", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3048：{0} による占拠上限数量を超えました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3048 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3048", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3049：該当リレーはすでに他のインストラクションによって占拠されています に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3049 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3049", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3050：該当リレー {0} はすでに他のインストラクションによって占拠なので、インストラクションを追加できません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3050 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3050", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3051： に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3051 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3051", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3052：ダウンロードタスクを追加できません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3052 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3052", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3053：対象列挙にソースデータのインデックスを超えた要素がn存在します に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3053 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3053", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3054：対象列挙に対応キーが存在しません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3054 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3054", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3055：ダウンロードエラーです に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3055 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3055", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3056：エラーログは見つかりませんでした。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3056 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3056", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3057：リソースCore {0}の対応しているリソース {1} が存在しないため、初期化に失敗しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3057 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3057", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3058：リソースCore {0}の対応しているリソース {1} の型が異常です に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3058 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3058", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3059：{0}は同カテゴリの上限を超えました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3059 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3059", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3060：プログラム構造が壊しています  に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3060 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3060", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3061：設定有効性がない編集グローバル変数はプロジェクトスペースに存在しています。リソースを追加するとき、リソースの座標系またはプロジェクトスペースのカテゴリから該当編集グローバル変数に移動させてください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3061 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3061", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3062：ファイル {0} があるディレクトリは設置精度計算専用ディレクトリです。読み込む前に解釈精度計算ツールを使って該当ファイルを編集してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3062 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3062", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3063：ファイル {0} は設置精度計算専用のプロファイルです。読み込む前に解釈精度計算ツールを使って該当ファイルを編集してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3063 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3063", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3064：ファイル {0} は正常な soft変更辞書タイプではありません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3064 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3064", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3065：ネットワーク分析に失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3065 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3065", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3066：ネットワーク分析に失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3066 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3066", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3067：ネットワーク分析に失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3067 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3067", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3068：プロセスデータの更新はすでに他の情報によって占有されています。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3068 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3068", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3069：ネットワーク上限情報取得に失敗しました。有効なネットワーク番号ではありません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3069 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3069", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3070：ネットワーク上限情報取得に失敗しました。初期上限情報によってエラーが発生しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3070 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3070", resourceCulture);
            }
        }
        
        /// <summary>
        ///   3071：フィールドバスに表示可能な最大数を超えてしまい、ネットワーク分析に失敗しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_3071 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_3071", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4000：パスワードが正しく入力されていません。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4000 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4000", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4001：ユーザィ名は使用中です。再度、入力しなおしてください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4001 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4001", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4002：ユーザィ名とメールアドレスは使用中です に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4002 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4002", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4003：ユーザィ名とメールアドレス使用中です。再度、入力しなおしてください。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4003 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4003", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4004：ユーザ名が存在しない、もしくはパスワードとユーザ名の組み合わせが間違いです。再度、入力しなおしてください。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4004 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4004", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4005：ユーザIDを入力してください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4005 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4005", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4006：ユーザIDは長さが4～15文字で入力してください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4006 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4006", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4007：ユーザIDは使用できない文字を含んでいます に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4007 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4007", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4008：パスワードを入力してください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4008 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4008", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4009：パスワードは長さが4文字以上で入力してください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4009 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4009", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4010：パスワードは使用できない文字を含んでいます に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4010 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4010", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4011：パスワード(確認)を入力してください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4011 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4011", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4012：パスワードとパスワード(確認)が違います。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4012 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4012", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4013：この文字は、このアプリケーションで保存してない変更が存在します。このアプリケーションを開じると自明な変更が破棄します。に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4013 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4013", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4014：無効なeMailの形式です。正しく入力してください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4014 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4014", resourceCulture);
            }
        }
        
        /// <summary>
        ///   4015：入力されたユーザは存在しません。もしくはパスワードに間違いがあります。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorMsg_4015 {
            get {
                return ResourceManager.GetString("MC_ErrorMsg_4015", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorReportWindow_Error {
            get {
                return ResourceManager.GetString("MC_ErrorReportWindow_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   操作中に問題が発生しました。詳しくは下記のエラー情報を参考下さい に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorReportWindow_Explanation {
            get {
                return ResourceManager.GetString("MC_ErrorReportWindow_Explanation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   情報 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorReportWindow_Info {
            get {
                return ResourceManager.GetString("MC_ErrorReportWindow_Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   警告 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ErrorReportWindow_Warning {
            get {
                return ResourceManager.GetString("MC_ErrorReportWindow_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ビルド に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ESC_Build {
            get {
                return ResourceManager.GetString("MC_ESC_Build", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メモリ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ESC_Memory {
            get {
                return ResourceManager.GetString("MC_ESC_Memory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   同期周期 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ESC_Reset_Control {
            get {
                return ResourceManager.GetString("MC_ESC_Reset_Control", resourceCulture);
            }
        }
        
        /// <summary>
        ///   タイプ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ESC_Type {
            get {
                return ResourceManager.GetString("MC_ESC_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   退避 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Escape {
            get {
                return ResourceManager.GetString("MC_Escape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   初期化 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ESCStatus_Init {
            get {
                return ResourceManager.GetString("MC_ESCStatus_Init", resourceCulture);
            }
        }
        
        /// <summary>
        ///   動作状態 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ESCStatus_Op {
            get {
                return ResourceManager.GetString("MC_ESCStatus_Op", resourceCulture);
            }
        }
        
        /// <summary>
        ///   プレ動作状態 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ESCStatus_Pre_Op {
            get {
                return ResourceManager.GetString("MC_ESCStatus_Pre_Op", resourceCulture);
            }
        }
        
        /// <summary>
        ///   セーフ動作状態 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ESCStatus_Safe_Op {
            get {
                return ResourceManager.GetString("MC_ESCStatus_Safe_Op", resourceCulture);
            }
        }
        
        /// <summary>
        ///   未知 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ESCStatus_Unknown {
            get {
                return ResourceManager.GetString("MC_ESCStatus_Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EherCAT に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_EtherCat {
            get {
                return ResourceManager.GetString("MC_EtherCat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EtherCATサイクルチェック に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_EtherCAT_Check {
            get {
                return ResourceManager.GetString("MC_EtherCAT_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_EtherCat_Config {
            get {
                return ResourceManager.GetString("MC_EtherCat_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EtherCatマスター局 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_EtherCat_Master_Station {
            get {
                return ResourceManager.GetString("MC_EtherCat_Master_Station", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EtherCatマスター局の {0} が見つかれませんでしたので、設定が失敗しています。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_EtherCat_Master_Station_Unused {
            get {
                return ResourceManager.GetString("MC_EtherCat_Master_Station_Unused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EtherCATモニタ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_EtherCAT_Monitor {
            get {
                return ResourceManager.GetString("MC_EtherCAT_Monitor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   EtherCatスレーブ機器情報をロードしています に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_EtherCATSlaveDeviceLoading {
            get {
                return ResourceManager.GetString("MC_EtherCATSlaveDeviceLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   イーサネット に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_EtherNet {
            get {
                return ResourceManager.GetString("MC_EtherNet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サンプル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Example {
            get {
                return ResourceManager.GetString("MC_Example", resourceCulture);
            }
        }
        
        /// <summary>
        ///    - 該当データが局{0}のスレーブ装置{1}のバッファ領域を越えて表示され、表示ブロック上限を超えました！ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Exceed_Adddress {
            get {
                return ResourceManager.GetString("MC_Exceed_Adddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   表示ブロック上限を超えると、{1}～ {2} 行が表示されます に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Exceed_Max_Line_Limit {
            get {
                return ResourceManager.GetString("MC_Exceed_Max_Line_Limit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リソース除外 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Exclude_Path {
            get {
                return ResourceManager.GetString("MC_Exclude_Path", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リソース除外 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Exclude_Path_ToolTip {
            get {
                return ResourceManager.GetString("MC_Exclude_Path_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   除外PDO に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Excluded_Pdo {
            get {
                return ResourceManager.GetString("MC_Excluded_Pdo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   実行数 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Execution_Number {
            get {
                return ResourceManager.GetString("MC_Execution_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   不完全なソートファイルが存在します に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Exist_incomplete_Sort {
            get {
                return ResourceManager.GetString("MC_Exist_incomplete_Sort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   解釈順序があるディレクトリが存在します に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Exist_Sort {
            get {
                return ResourceManager.GetString("MC_Exist_Sort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   以下のパスは解釈順序があるディレクトリですので、解釈順序操作しか出来ません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Exist_Sorted_Paths {
            get {
                return ResourceManager.GetString("MC_Exist_Sorted_Paths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   終了 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Exit {
            get {
                return ResourceManager.GetString("MC_Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   終了モード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Exit_Mode {
            get {
                return ResourceManager.GetString("MC_Exit_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   拡張エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ExModuleCheck_ERROR {
            get {
                return ResourceManager.GetString("MC_ExModuleCheck_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   拡張モジュールパラメータエラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ExModulePara_ERROR {
            get {
                return ResourceManager.GetString("MC_ExModulePara_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   外部プログラム実行 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_EXP_Operation {
            get {
                return ResourceManager.GetString("MC_EXP_Operation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   展開 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Expand {
            get {
                return ResourceManager.GetString("MC_Expand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   すべて展開 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Expand_All {
            get {
                return ResourceManager.GetString("MC_Expand_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   折りたたまれているモジュールあります に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Expand_Collapsed {
            get {
                return ResourceManager.GetString("MC_Expand_Collapsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   展開したのモジュール設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Expand_Module_Settings {
            get {
                return ResourceManager.GetString("MC_Expand_Module_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   拡張モジュールのチェック に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Expansion_Module_Check {
            get {
                return ResourceManager.GetString("MC_Expansion_Module_Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   モジュールのリソース間で発生した衝突。{0}自動調整されません を関する説明。
        ///&quot;{1}&quot; と &quot;{2}&quot;の占有リソースが重複しているため に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Expansion_Module_Check_Message {
            get {
                return ResourceManager.GetString("MC_Expansion_Module_Check_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   拡張占有レジスタ.xml に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Expansion_UsedRegisters {
            get {
                return ResourceManager.GetString("MC_Expansion_UsedRegisters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   拡張ソート に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_ExpansionModule_Sort {
            get {
                return ResourceManager.GetString("MC_ExpansionModule_Sort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エクスポート に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Export {
            get {
                return ResourceManager.GetString("MC_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CSVのエクスポート に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Export_CSV {
            get {
                return ResourceManager.GetString("MC_Export_CSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   エクスポート失敗 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Export_Failed {
            get {
                return ResourceManager.GetString("MC_Export_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   G-CODEのエクスポート に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Export_GCode {
            get {
                return ResourceManager.GetString("MC_Export_GCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キーは正しくありません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Expr_Type_Error {
            get {
                return ResourceManager.GetString("MC_Expr_Type_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キー入力エラー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Expression_Error {
            get {
                return ResourceManager.GetString("MC_Expression_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   拡張機能 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Extend_Function {
            get {
                return ResourceManager.GetString("MC_Extend_Function", resourceCulture);
            }
        }
        
        /// <summary>
        ///   拡張PDIのコンフィグレーション に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Extend_PDI_Config {
            get {
                return ResourceManager.GetString("MC_Extend_PDI_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   増分 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Extension {
            get {
                return ResourceManager.GetString("MC_Extension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   自然数または整数を表す命令 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FACT_Inst {
            get {
                return ResourceManager.GetString("MC_FACT_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   立ち下がり に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Falling_Edge {
            get {
                return ResourceManager.GetString("MC_Falling_Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   送りオーバーライド に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Feed_Override {
            get {
                return ResourceManager.GetString("MC_Feed_Override", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フィードバックパルス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Feedback_Pulse {
            get {
                return ResourceManager.GetString("MC_Feedback_Pulse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File {
            get {
                return ResourceManager.GetString("MC_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0}をサーバーに保存しましたので、エディタが閉じられます に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Allow_Close {
            get {
                return ResourceManager.GetString("MC_File_Allow_Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル &apos;{0}&apos;は外部で変更されました。外部環境の変更は以前の正常に実験した環境として にロールバックできるため、実験が無効になる可能性があります。ファイルがこのサーバに既に保存されている場合、最新の更新データを取得するために、{1}ファイルを {2}ファイル夜を上書きにしてください。ファイルをサーバーに保存する必要がある場合は、表示された{3}ファイルの変更を取消やファイルを別名保存して、変更を失わないようにしてください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Changed_Outer {
            get {
                return ResourceManager.GetString("MC_File_Changed_Outer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル変換 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Convert {
            get {
                return ResourceManager.GetString("MC_File_Convert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルコンバーター に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Converter {
            get {
                return ResourceManager.GetString("MC_File_Converter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   同名ファイルはリスト内に存在しています に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Exist_In_List {
            get {
                return ResourceManager.GetString("MC_File_Exist_In_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Name {
            get {
                return ResourceManager.GetString("MC_File_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル名には「{0}」は含んではいけません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Name_Contanin_Illegal_Char {
            get {
                return ResourceManager.GetString("MC_File_Name_Contanin_Illegal_Char", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル名はCSVファイルではありません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Name_Format_Illegal {
            get {
                return ResourceManager.GetString("MC_File_Name_Format_Illegal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル名が不正です に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Name_illegal {
            get {
                return ResourceManager.GetString("MC_File_Name_illegal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   全角だけのファイル名を入力してください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Name_Not_Chinese_Char {
            get {
                return ResourceManager.GetString("MC_File_Name_Not_Chinese_Char", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル名は長すぎます。118文字よりも短いファイル名を入力してください に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Name_Too_Long {
            get {
                return ResourceManager.GetString("MC_File_Name_Too_Long", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルは存在していません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Not_Exist {
            get {
                return ResourceManager.GetString("MC_File_Not_Exist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルの上書き に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Override {
            get {
                return ResourceManager.GetString("MC_File_Override", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル選択 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Select {
            get {
                return ResourceManager.GetString("MC_File_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   選択されたファイルを指定のディレクトリにコピーしますか？ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Select_To_Do {
            get {
                return ResourceManager.GetString("MC_File_Select_To_Do", resourceCulture);
            }
        }
        
        /// <summary>
        ///   同期状態は不正常です。ファイルを読み込めません。ネットワークに障害が発生している可能性があります。ネットワーク環境がリモート更新に制限がありますと言ったら、該プロジェクトは基本的リモートプロジェクトを変化しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Sync_Error {
            get {
                return ResourceManager.GetString("MC_File_Sync_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   同期プロジェクトはリモートプロジェクトでありますの、ファイルタイプファイルの読み込みが許可されていません。ローカルにプロジェクト同期をしてください！ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Sync_Not_Local {
            get {
                return ResourceManager.GetString("MC_File_Sync_Not_Local", resourceCulture);
            }
        }
        
        /// <summary>
        ///   このファイルの種類はサポートされていません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_File_Type_Not_Supported {
            get {
                return ResourceManager.GetString("MC_File_Type_Not_Supported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル名は変更しません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FileName_Same {
            get {
                return ResourceManager.GetString("MC_FileName_Same", resourceCulture);
            }
        }
        
        /// <summary>
        ///   現在開いているすべてのファイルを保存しますか? に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Files_Save {
            get {
                return ResourceManager.GetString("MC_Files_Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フィル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Fill {
            get {
                return ResourceManager.GetString("MC_Fill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   反転 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Filp {
            get {
                return ResourceManager.GetString("MC_Filp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フィルタモード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Filter_Mode {
            get {
                return ResourceManager.GetString("MC_Filter_Mode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フィルタ設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Filter_Setting {
            get {
                return ResourceManager.GetString("MC_Filter_Setting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フィルタ時間 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Filter_Time {
            get {
                return ResourceManager.GetString("MC_Filter_Time", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファームウェアファイル(*.bin) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Firmware_File {
            get {
                return ResourceManager.GetString("MC_Firmware_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファームウェア更新(機能未実装) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Firmware_Update {
            get {
                return ResourceManager.GetString("MC_Firmware_Update", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フィット全体ビュー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Fit_View {
            get {
                return ResourceManager.GetString("MC_Fit_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設置ポイント情報(フィッティングが必要なポイントの情報) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FitPoint {
            get {
                return ResourceManager.GetString("MC_FitPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   計測開始位置番号（フィッティング設置ポイント） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FitPoint_Number {
            get {
                return ResourceManager.GetString("MC_FitPoint_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設置ポイントX に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FitPoint_X {
            get {
                return ResourceManager.GetString("MC_FitPoint_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設置ポイントY に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FitPoint_Y {
            get {
                return ResourceManager.GetString("MC_FitPoint_Y", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設置フィッティング に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Fitting {
            get {
                return ResourceManager.GetString("MC_Fitting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   設置サイクル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Fitting_Cicle {
            get {
                return ResourceManager.GetString("MC_Fitting_Cicle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   リストに固定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Fixed_To_List {
            get {
                return ResourceManager.GetString("MC_Fixed_To_List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ひっくり返し に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Flip {
            get {
                return ResourceManager.GetString("MC_Flip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   浮動小数点数 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float {
            get {
                return ResourceManager.GetString("MC_Float", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数加算 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_Add {
            get {
                return ResourceManager.GetString("MC_Float_Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数除算 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_Divide {
            get {
                return ResourceManager.GetString("MC_Float_Divide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数等しい に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_Equal {
            get {
                return ResourceManager.GetString("MC_Float_Equal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数超える に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_Exceed {
            get {
                return ResourceManager.GetString("MC_Float_Exceed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数未満 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_Less_Than {
            get {
                return ResourceManager.GetString("MC_Float_Less_Than", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数減算 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_Minus {
            get {
                return ResourceManager.GetString("MC_Float_Minus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数以上 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_More_Than {
            get {
                return ResourceManager.GetString("MC_Float_More_Than", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数乗算 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_Multiply {
            get {
                return ResourceManager.GetString("MC_Float_Multiply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数等しくない に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_Not_Equal {
            get {
                return ResourceManager.GetString("MC_Float_Not_Equal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数以上ではない に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_Not_Less_Than {
            get {
                return ResourceManager.GetString("MC_Float_Not_Less_Than", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小数以下ではない に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Float_Not_More_Than {
            get {
                return ResourceManager.GetString("MC_Float_Not_More_Than", resourceCulture);
            }
        }
        
        /// <summary>
        ///   浮動小数点数から自然数へ転送される命令 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FMOV_Inst {
            get {
                return ResourceManager.GetString("MC_FMOV_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   浮動小数点数から整数へ転送される命令 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FMOVD_Inst {
            get {
                return ResourceManager.GetString("MC_FMOVD_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追従エラーワード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Follow_Error {
            get {
                return ResourceManager.GetString("MC_Follow_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追従クロック割り込み割込停止 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FOLLOW_Inst {
            get {
                return ResourceManager.GetString("MC_FOLLOW_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追従先アドレス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FOLLOWParamsDialog_Address {
            get {
                return ResourceManager.GetString("MC_FOLLOWParamsDialog_Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追従先乗数(割る方) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FOLLOWParamsDialog_Div {
            get {
                return ResourceManager.GetString("MC_FOLLOWParamsDialog_Div", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追従先乗数(掛ける方) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FOLLOWParamsDialog_Mul {
            get {
                return ResourceManager.GetString("MC_FOLLOWParamsDialog_Mul", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追従周期(ms) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FOLLOWParamsDialog_Period {
            get {
                return ResourceManager.GetString("MC_FOLLOWParamsDialog_Period", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追従先プレフィックス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FOLLOWParamsDialog_Profix {
            get {
                return ResourceManager.GetString("MC_FOLLOWParamsDialog_Profix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追従元アドレス に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FOLLOWParamsDialog_Target {
            get {
                return ResourceManager.GetString("MC_FOLLOWParamsDialog_Target", resourceCulture);
            }
        }
        
        /// <summary>
        ///   追従の賜物 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FOLLOWParamsDialog_Title {
            get {
                return ResourceManager.GetString("MC_FOLLOWParamsDialog_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フォント に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Font {
            get {
                return ResourceManager.GetString("MC_Font", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フォント色 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Font_Color {
            get {
                return ResourceManager.GetString("MC_Font_Color", resourceCulture);
            }
        }
        
        /// <summary>
        ///   文字数(デフォルト0、無制限) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Font_Range {
            get {
                return ResourceManager.GetString("MC_Font_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フォントサイズ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Font_Size {
            get {
                return ResourceManager.GetString("MC_Font_Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フォントスタイル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Font_Style {
            get {
                return ResourceManager.GetString("MC_Font_Style", resourceCulture);
            }
        }
        
        /// <summary>
        ///   繰り返しを表す命令 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FOR_Inst {
            get {
                return ResourceManager.GetString("MC_FOR_Inst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   禁止テスト実行の変更 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Forbid_Test_Edit {
            get {
                return ResourceManager.GetString("MC_Forbid_Test_Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   強制OFF に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Force_OFF {
            get {
                return ResourceManager.GetString("MC_Force_OFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   強制ON に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Force_ON {
            get {
                return ResourceManager.GetString("MC_Force_ON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フォーマット に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Format {
            get {
                return ResourceManager.GetString("MC_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フォーマットが不正です に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Format_Illegal {
            get {
                return ResourceManager.GetString("MC_Format_Illegal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   計算式 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Formula {
            get {
                return ResourceManager.GetString("MC_Formula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   出力偏差 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Forward_Deviation {
            get {
                return ResourceManager.GetString("MC_Forward_Deviation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   順方向 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Forward_Navigate {
            get {
                return ResourceManager.GetString("MC_Forward_Navigate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FPFAの確認が失敗しました、ファイルが正しくありません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FPGA_CHECK_ACK_ERROR {
            get {
                return ResourceManager.GetString("MC_FPGA_CHECK_ACK_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   FPGAのアップロード結果が返信されない に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_FPGA_UPLOAD_TIMEOUT_ERROR {
            get {
                return ResourceManager.GetString("MC_FPGA_UPLOAD_TIMEOUT_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フレーム間隔 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Frame_Interval {
            get {
                return ResourceManager.GetString("MC_Frame_Interval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   フリーポート通信 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Free_Port_Communication {
            get {
                return ResourceManager.GetString("MC_Free_Port_Communication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   周波数分析 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MC_Frequency_Chart {
            get {
                return ResourceManager.GetString("MC_Frequency_Chart", resourceCulture);
            }
        }
    }
}
