namespace Temperature.Application.Free2051.Properties
{
	/// <summary>
	///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
	/// </summary>
	// Этот класс создан автоматически классом StronglyTypedResourceBuilder
	// с помощью такого средства, как ResGen или Visual Studio.
	// Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
	// с параметром /str или перестройте свой проект VS.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources
	{

		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Resources()
		{
		}

		/// <summary>
		///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Temperature.Application.Free2051.Properties.Resources", typeof(Resources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Перезаписывает свойство CurrentUICulture текущего потока для всех
		///   операций поиска ресурсов с помощью этого класса со строгой типизацией.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Запись не может быть закрыта.
		/// </summary>
		internal static string idrCantClose
		{
			get
			{
				return ResourceManager.GetString("idrCantClose", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Запись не может быть открыта.
		/// </summary>
		internal static string idrCantOpen
		{
			get
			{
				return ResourceManager.GetString("idrCantOpen", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Цвет.
		/// </summary>
		internal static string idrchColor
		{
			get
			{
				return ResourceManager.GetString("idrchColor", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Время.
		/// </summary>
		internal static string idrchJabberApprovedMeasurementTime
		{
			get
			{
				return ResourceManager.GetString("idrchJabberApprovedMeasurementTime", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Подтв. Т°.
		/// </summary>
		internal static string idrchJabberApprovedTemperature
		{
			get
			{
				return ResourceManager.GetString("idrchJabberApprovedTemperature", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Т°.
		/// </summary>
		internal static string idrchJabberTemperature
		{
			get
			{
				return ResourceManager.GetString("idrchJabberTemperature", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Время измерения.
		/// </summary>
		internal static string idrchJabberTime
		{
			get
			{
				return ResourceManager.GetString("idrchJabberTime", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Широта.
		/// </summary>
		internal static string idrchLatitude
		{
			get
			{
				return ResourceManager.GetString("idrchLatitude", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Расположение.
		/// </summary>
		internal static string idrchLocation
		{
			get
			{
				return ResourceManager.GetString("idrchLocation", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Долгота.
		/// </summary>
		internal static string idrchLongtitude
		{
			get
			{
				return ResourceManager.GetString("idrchLongtitude", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Точность.
		/// </summary>
		internal static string idrchPrecision
		{
			get
			{
				return ResourceManager.GetString("idrchPrecision", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Б/н.
		/// </summary>
		internal static string idrchSerial
		{
			get
			{
				return ResourceManager.GetString("idrchSerial", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Т°.
		/// </summary>
		internal static string idrchTemperature
		{
			get
			{
				return ResourceManager.GetString("idrchTemperature", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Время.
		/// </summary>
		internal static string idrchTime
		{
			get
			{
				return ResourceManager.GetString("idrchTime", resourceCulture);
			}
		}
	}
}
