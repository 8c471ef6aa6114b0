//PlayerPrefs "language" 的值
public enum LanguageType {
	CHI = 0,
	ENG = 1
}
