/*
 * Stands in for msi.dll, Windows Installer, for WexInstaller running under Mono.
 *
 * Packages are real MSI databases, read and changed with libmsi. Installed products are kept in a
 * product registry of our own: one key file per product, {PRODUCTCODE}.ini, in the folder that the
 * environment variable WEXMSI_REGISTRY names (default ~/.wexmsi). An install reads the package's
 * Property, Directory, Feature, FeatureComponents, Component, Registry and Upgrade tables,
 * removes the older products that its Upgrade table names, writes its Registry rows into Mono's
 * registry (the folders of values.xml files that its Registry class reads), and registers the
 * product with its features and components. Progress and messages go to the external UI handler
 * and to the log that MsiEnableLog names, in Windows Installer's formats. A failed or cancelled
 * operation puts back every file it touched.
 */
#include <libmsi.h>
#include <glib/gstdio.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define API __attribute__((visibility("default")))

G_DEFINE_AUTOPTR_CLEANUP_FUNC(LibmsiDatabase, g_object_unref)
G_DEFINE_AUTOPTR_CLEANUP_FUNC(LibmsiQuery, g_object_unref)

typedef gunichar2 wchar;
typedef int (*UIHandler)(void *ctx, unsigned int type, const wchar *msg);

enum {	/* Windows Installer return codes */
	OK = 0, E_HANDLE = 6, E_PARAM = 87, E_OPEN = 110, E_MORE = 234, E_NO_MORE = 259, E_USEREXIT = 1602,
	E_FAILURE = 1603, E_PRODUCT = 1605, E_PROPERTY = 1608, E_SOURCE = 1612, E_QUERY = 1615,
	E_RUNNING = 1618, E_PACKAGE = 1619, E_LOG = 1622, E_FUNCTION = 1627, E_VERSION = 1638
};
enum { S_MOREDATA = -3, S_INVALIDARG = -2, S_UNKNOWN = -1, S_ABSENT = 2, S_LOCAL = 3, S_DEFAULT = 5 };
enum { M_ERROR = 0x01000000, M_INFO = 0x04000000, M_ACTIONSTART = 0x08000000, M_PROGRESS = 0x0A000000 };
enum { IDCANCEL = 2, UPG_ONLYDETECT = 2, UPG_MININCLUSIVE = 256, UPG_MAXINCLUSIVE = 512 };
enum { COMP_REGKEYPATH = 4, COMP_64BIT = 256 };

/* ---- strings ---- */

static char *u8(const wchar *s)
{
	return s ? g_utf16_to_utf8(s, -1, NULL, NULL, NULL) : NULL;
}

/* Copies val into a caller's buffer of *len chars as Windows Installer does: *len becomes its length
   without the terminator; ERROR_MORE_DATA if it did not fit (the buffer then holds a cut copy). */
static int put_string(const char *val, wchar *buf, guint32 *len)
{
	glong n = 0;
	g_autofree wchar *w = g_utf8_to_utf16(val, -1, NULL, &n, NULL);
	int rc;

	if (!len)
		return buf ? E_PARAM : OK;
	rc = buf && (guint32)n >= *len ? E_MORE : OK;
	if (buf && rc == OK)
		memcpy(buf, w, (n + 1) * sizeof *w);
	else if (buf && *len) {
		memcpy(buf, w, (*len - 1) * sizeof *w);
		buf[*len - 1] = 0;
	}
	*len = n;
	return rc;
}

static gboolean is_guid(const char *s)
{
	int i;

	if (!s || strlen(s) != 38 || s[0] != '{' || s[37] != '}')
		return FALSE;
	for (i = 1; i < 37; i++)
		if (i == 9 || i == 14 || i == 19 || i == 24 ? s[i] != '-' : !g_ascii_isxdigit(s[i]))
			return FALSE;
	return TRUE;
}

/* Compares the first three fields of two versions, as Windows Installer does for upgrades. */
static int vcmp(const char *a, const char *b)
{
	int i;

	for (i = 0; i < 3; i++) {
		long x = strtol(a, (char **)&a, 10), y = strtol(b, (char **)&b, 10);

		if (x != y)
			return x < y ? -1 : 1;
		a += *a == '.';
		b += *b == '.';
	}
	return 0;
}

/* NAME=value NAME="value with spaces" ...; inside quotes "" is one quote. */
static GHashTable *parse_cmd(const char *s)
{
	GHashTable *h = g_hash_table_new_full(g_str_hash, g_str_equal, g_free, g_free);

	while (s && *s) {
		const char *name = s + strspn(s, " \t\r\n"), *eq = name + strcspn(name, "= \t\r\n");
		GString *v;

		if (*eq != '=') {	/* a word without a value */
			s = eq;
			continue;
		}
		v = g_string_new(NULL);
		for (s = eq + 1; *s && !g_ascii_isspace(*s); s++) {
			if (*s != '"') {
				g_string_append_c(v, *s);
				continue;
			}
			for (s++; *s && (*s != '"' || s[1] == '"'); s++)
				g_string_append_c(v, *s == '"' ? *s++ : *s);
			if (!*s)
				break;
		}
		g_hash_table_insert(h, g_strndup(name, eq - name), g_string_free(v, FALSE));
	}
	return h;
}

/* ---- handles: small integers for the GObjects of libmsi ---- */

static GMutex handle_lock;
static GPtrArray *handles;	/* handle n is slot n - 1 */

static uintptr_t handle_new(gpointer obj)
{
	guint i;

	g_mutex_lock(&handle_lock);
	if (!handles)
		handles = g_ptr_array_new();
	for (i = 0; i < handles->len && handles->pdata[i]; i++)
		;
	if (i == handles->len)
		g_ptr_array_add(handles, obj);
	else
		handles->pdata[i] = obj;
	g_mutex_unlock(&handle_lock);
	return i + 1;
}

/* A new reference to the object of a handle of that type (type 0: any); take frees the handle. */
static gpointer handle_get(uintptr_t h, GType type, gboolean take)
{
	gpointer obj = NULL;

	g_mutex_lock(&handle_lock);
	if (handles && h >= 1 && h <= handles->len && handles->pdata[h - 1] &&
	    (!type || G_TYPE_CHECK_INSTANCE_TYPE(handles->pdata[h - 1], type))) {
		obj = handles->pdata[h - 1];
		if (take)
			handles->pdata[h - 1] = NULL;
		else
			g_object_ref(obj);
	}
	g_mutex_unlock(&handle_lock);
	return obj;
}

/* ---- database calls ---- */

/* The items of the next parenthesised, comma separated SQL list from *p on; *p moves past it. */
static GPtrArray *sql_list(const char **p)
{
	const char *s = strchr(*p, '('), *start;
	GPtrArray *a = g_ptr_array_new_with_free_func(g_free);
	char q = 0;

	for (start = s ? ++s : NULL; s && *s; s++)
		if (q)
			q = *s == q ? 0 : q;
		else if (*s == '\'' || *s == '`')
			q = *s;
		else if (*s == ',' || *s == ')') {
			g_ptr_array_add(a, g_strstrip(g_strndup(start, s - start)));
			start = s + 1;
			if (*s == ')') {
				*p = s + 1;
				return a;
			}
		}
	g_ptr_array_unref(a);
	return NULL;
}

/* Windows Installer's SQL takes NULL among INSERT values; libmsi's parser does not. A column left
   out is NULL all the same, so such columns are dropped from both lists. */
static char *sql_fix(const char *sql)
{
	const char *p = sql + strspn(sql, " \t\r\n");
	g_autoptr(GPtrArray) cols = NULL, vals = NULL;
	GString *o;
	guint i, k;

	if (g_ascii_strncasecmp(p, "INSERT", 6) || !(cols = sql_list(&p)) || !(vals = sql_list(&p)) ||
	    vals->len != cols->len)
		return g_strdup(sql);
	o = g_string_new_len(sql, strchr(sql, '(') - sql);
	for (k = 0; k < 2; k++) {
		g_string_append(o, k ? " VALUES (" : "(");
		for (i = 0; i < cols->len; i++)
			if (g_ascii_strcasecmp(vals->pdata[i], "NULL"))
				g_string_append_printf(o, "%s%s", o->str[o->len - 1] == '(' ? "" : ", ",
						       (char *)(k ? vals : cols)->pdata[i]);
		g_string_append_c(o, ')');
	}
	g_string_append(o, p);
	return g_string_free(o, FALSE);
}

/* persist: 0 read only; 1 or 2 transacted (edits reach the file at MsiDatabaseCommit); 3 direct;
   4 create; any other value points to the UTF-16 path that a transacted commit writes. */
API unsigned int MsiOpenDatabaseW(const wchar *wpath, intptr_t persist, uintptr_t *out)
{
	g_autofree char *path = u8(wpath), *to = persist > 4 ? u8((const wchar *)persist) : NULL;
	guint flags = persist == 0 ? LIBMSI_DB_FLAGS_READONLY : persist == 3 ? 0 :
		      persist == 4 ? LIBMSI_DB_FLAGS_CREATE : LIBMSI_DB_FLAGS_TRANSACT;
	LibmsiDatabase *db;

	if (!path || !out || persist < 0)
		return E_PARAM;
	*out = 0;
	if (persist != 4 && !g_file_test(path, G_FILE_TEST_IS_REGULAR))
		return E_OPEN;
	if (!(db = libmsi_database_new(path, flags, to, NULL)))
		return E_PACKAGE;
	*out = handle_new(db);
	return OK;
}

API unsigned int MsiDatabaseOpenViewW(uintptr_t hdb, const wchar *wsql, uintptr_t *view)
{
	g_autoptr(LibmsiDatabase) db = NULL;
	g_autofree char *sql = u8(wsql), *fixed = NULL;
	LibmsiQuery *q;

	if (!sql || !view)
		return E_PARAM;
	if (!(db = handle_get(hdb, LIBMSI_TYPE_DATABASE, FALSE)))
		return E_HANDLE;
	fixed = sql_fix(sql);
	if (!(q = libmsi_query_new(db, fixed, NULL)))
		return E_QUERY;
	*view = handle_new(q);
	return OK;
}

/* Runs a view's statement; the parameter record must be 0, as no call here makes records. */
API unsigned int MsiViewExecute(uintptr_t hview, uintptr_t hrec)
{
	g_autoptr(LibmsiQuery) q = handle_get(hview, LIBMSI_TYPE_QUERY, FALSE);

	if (!q || hrec)
		return E_HANDLE;
	return libmsi_query_execute(q, NULL, NULL) ? OK : E_FUNCTION;
}

API unsigned int MsiDatabaseCommit(uintptr_t hdb)
{
	g_autoptr(LibmsiDatabase) db = handle_get(hdb, LIBMSI_TYPE_DATABASE, FALSE);

	if (!db)
		return E_HANDLE;
	return libmsi_database_commit(db, NULL) ? OK : E_FUNCTION;
}

API unsigned int MsiCloseHandle(uintptr_t h)
{
	gpointer obj;

	if (!h)
		return OK;
	if (!(obj = handle_get(h, 0, TRUE)))
		return E_HANDLE;
	g_object_unref(obj);
	return OK;
}

/* ---- an operation: its log, its messages, and the undo of its file changes ---- */

static UIHandler ui_handler;
static unsigned int ui_filter, ui_level = 5;
static void *ui_context, *ui_window;
static char *log_path;
static GMutex busy;	/* one operation at a time, as Windows Installer */

typedef struct {
	FILE *log;
	gboolean logfail, cancelled;
	GHashTable *saved;	/* file path -> its bytes before this operation, NULL if it did not exist */
	GPtrArray *made, *gone;	/* folders that this operation created, and removed */
} Sess;

static char *now(const char *fmt)
{
	g_autoptr(GDateTime) t = g_date_time_new_now_local();

	return g_date_time_format(t, fmt);
}

/* A log line: "MSI (s) (pid:tid) [time]: text", or the text alone. */
static void note(Sess *s, gboolean bare, const char *fmt, ...) G_GNUC_PRINTF(3, 4);
static void note(Sess *s, gboolean bare, const char *fmt, ...)
{
	g_autoptr(GDateTime) t = g_date_time_new_now_local();
	g_autofree char *text = NULL, *hms = g_date_time_format(t, "%H:%M:%S");
	va_list ap;

	if (!s->log)
		return;
	va_start(ap, fmt);
	text = g_strdup_vprintf(fmt, ap);
	va_end(ap);
	if (bare)
		fprintf(s->log, "%s\n", text);
	else
		fprintf(s->log, "MSI (s) (%02X:%02X) [%s:%03d]: %s\n", getpid() & 0xFF,
			(unsigned int)((uintptr_t)g_thread_self() >> 8) & 0xFF, hms,
			g_date_time_get_microsecond(t) / 1000, text);
	fflush(s->log);
}

/* Sends a message to the external UI handler if the filter lets it through; TRUE once the handler
   has cancelled. The filter holds INSTALLLOGMODE bits (1 << kind), or the message kinds themselves. */
static gboolean ui(Sess *s, unsigned int type, const char *fmt, ...) G_GNUC_PRINTF(3, 4);
static gboolean ui(Sess *s, unsigned int type, const char *fmt, ...)
{
	unsigned int kind = type & 0xFF000000;
	UIHandler h = ui_handler;
	va_list ap;

	if (h && ((ui_filter & (1u << (kind >> 24))) || (kind && (ui_filter & kind) == kind))) {
		g_autofree char *text = NULL;
		g_autofree wchar *w = NULL;

		va_start(ap, fmt);
		text = g_strdup_vprintf(fmt, ap);
		va_end(ap);
		w = g_utf8_to_utf16(text, -1, NULL, NULL, NULL);
		if (h(ui_context, type, w) == IDCANCEL)
			s->cancelled = TRUE;
	}
	return s->cancelled;
}

static void info(Sess *s, const char *fmt, ...) G_GNUC_PRINTF(2, 3);
static void info(Sess *s, const char *fmt, ...)
{
	g_autofree char *text = NULL;
	va_list ap;

	va_start(ap, fmt);
	text = g_strdup_vprintf(fmt, ap);
	va_end(ap);
	note(s, FALSE, "%s", text);
	ui(s, M_INFO, "%s", text);
}

static gboolean action(Sess *s, const char *name, const char *desc)
{
	g_autofree char *t = now("%H:%M:%S");

	note(s, TRUE, "Action start %s: %s.", t, name);
	return ui(s, M_ACTIONSTART, "Action %s: %s. %s", t, name, desc);
}

static gboolean tick(Sess *s)
{
	return ui(s, M_PROGRESS, "1: 2 2: 1 3: 0 4: 0");
}

static void save(Sess *s, const char *path)
{
	char *data;
	gsize n;

	if (!g_hash_table_contains(s->saved, path))
		g_hash_table_insert(s->saved, g_strdup(path),
				    g_file_get_contents(path, &data, &n, NULL) ? g_bytes_new_take(data, n) : NULL);
}

static void put_file(Sess *s, const char *path, const char *data, gssize n)
{
	save(s, path);
	g_file_set_contents(path, data, n, NULL);
}

static void del_file(Sess *s, const char *path)
{
	save(s, path);
	g_unlink(path);
}

static void make_dir(Sess *s, const char *path)
{
	g_autofree char *up = g_path_get_dirname(path);

	if (!*path || g_file_test(path, G_FILE_TEST_IS_DIR))
		return;
	if (strcmp(up, path))
		make_dir(s, up);
	if (g_mkdir(path, 0755) == 0)
		g_ptr_array_add(s->made, g_strdup(path));
}

/* Removes a folder, then its parents while they are empty, up to (not including) stop. */
static void drop_dir(Sess *s, const char *path, const char *stop)
{
	char *p = g_strdup(path), *up;

	while (g_str_has_prefix(p, stop) && strlen(p) > strlen(stop) && g_rmdir(p) == 0) {
		up = g_path_get_dirname(p);
		g_ptr_array_add(s->gone, p);
		p = up;
	}
	g_free(p);
}

static void free_bytes(gpointer b)
{
	if (b)
		g_bytes_unref(b);
}

static Sess *sess_begin(const char *cmdline)
{
	Sess *s = g_new0(Sess, 1);
	g_autofree char *t = now("%m/%d/%Y  %H:%M:%S");

	s->saved = g_hash_table_new_full(g_str_hash, g_str_equal, g_free, free_bytes);
	s->made = g_ptr_array_new_with_free_func(g_free);
	s->gone = g_ptr_array_new_with_free_func(g_free);
	s->logfail = log_path && !(s->log = fopen(log_path, "a"));
	note(s, TRUE, "=== Logging started: %s ===", t);
	note(s, FALSE, "Doing action: INSTALL");
	note(s, FALSE, "Command Line: %s", cmdline ? cmdline : "");
	return s;
}

/* Ends an operation; on failure every file that it touched is put back as it was. */
static int sess_end(Sess *s, int rc)
{
	g_autofree char *t = now("%H:%M:%S"), *d = now("%m/%d/%Y  %H:%M:%S");
	GHashTableIter it;
	gpointer k, v;
	guint i;

	if (rc != OK) {	/* folders made are removed first: an upgrade may remove a folder and make it again */
		for (i = s->made->len; i--;)
			g_rmdir(s->made->pdata[i]);
		for (i = s->gone->len; i--;)
			g_mkdir_with_parents(s->gone->pdata[i], 0755);
		g_hash_table_iter_init(&it, s->saved);
		while (g_hash_table_iter_next(&it, &k, &v)) {
			g_autofree char *dir = g_path_get_dirname(k);
			gsize n = 0;
			const char *data = v ? g_bytes_get_data(v, &n) : NULL;

			if (v && g_mkdir_with_parents(dir, 0755) == 0)
				g_file_set_contents(k, data, n, NULL);
			else if (!v)
				g_unlink(k);
		}
		if (s->made->len || g_hash_table_size(s->saved))
			note(s, FALSE, "Rolled back %u files and %u folders.", g_hash_table_size(s->saved), s->made->len);
	}
	note(s, TRUE, "Action ended %s: INSTALL. Return value %d.", t, rc == OK ? 1 : rc == E_USEREXIT ? 2 : 3);
	note(s, TRUE, "MainEngineThread is returning %d", rc);
	note(s, TRUE, "=== Logging stopped: %s ===", d);
	if (s->log)
		fclose(s->log);
	g_hash_table_unref(s->saved);
	g_ptr_array_unref(s->made);
	g_ptr_array_unref(s->gone);
	g_free(s);
	return rc;
}

/* ---- Mono's registry: a folder per key, its name lower-cased, holding values.xml ---- */

/* The folder of a key; *store is the folder of its hive. */
static char *mono_key(int root, const char *key, char **store)
{
	const char *machine = g_getenv("MONO_REGISTRY_PATH"), *home = g_getenv("HOME");
	g_auto(GStrv) parts = g_strsplit(key, "\\", -1);
	GString *p;
	int i;

	if (root == 1)
		*store = g_build_filename(home && *home ? home : g_get_home_dir(), ".mono/registry/CurrentUser", NULL);
	else
		*store = g_build_filename(machine && *machine ? machine : "/etc/mono/registry",
					  root == 0 ? "ClassesRoot" : root == 3 ? "Users" : "LocalMachine", NULL);
	p = g_string_new(*store);
	for (i = 0; parts[i]; i++)
		if (*parts[i]) {
			g_autofree char *low = g_utf8_strdown(parts[i], -1);

			g_string_append_printf(p, "/%s", low);
		}
	return g_string_free(p, FALSE);
}

/* Sets a value of a key in values.xml as Mono writes it: type is string, int, expand, bytearray
   (base64) or string-array; type NULL deletes the value and then the key if it is left empty.
   With name NULL only the key is made (type given) or removed if empty. Mono escapes '<' in text,
   so the other values are copied as they stand, element by element. */
static void reg_set(Sess *s, int root, const char *key, const char *name, const char *type, char **data)
{
	g_autofree char *store = NULL, *dir = mono_key(root, key, &store), *xml = NULL,
		*file = g_build_filename(dir, "values.xml", NULL), *ename = g_markup_escape_text(name ? name : "", -1),
		*tag = g_strdup_printf("<value name=\"%s\"", ename);
	g_autoptr(GString) o = g_string_new("<values>\n");
	const char *p, *e;
	gboolean found = FALSE;
	int i, n = 0;

	if (g_file_get_contents(file, &xml, NULL, NULL))
		for (p = xml; (p = strstr(p, "<value ")) && (e = strstr(p, "</value>")); p = e + 8) {
			if (name && g_str_has_prefix(p, tag))
				found = TRUE;
			else
				g_string_append_printf(o, "%.*s\n", (int)(e + 8 - p), p), n++;
		}
	if (type)
		make_dir(s, dir);
	if (type && name) {
		gboolean array = !strcmp(type, "string-array");

		g_string_append_printf(o, "%s\ntype=\"%s\">%s", tag, type, array ? "\n" : "");
		for (i = 0; data[i]; i++) {
			g_autofree char *t = g_markup_escape_text(data[i], -1);

			g_string_append_printf(o, array ? "<string>%s</string>\n" : "%s", t);
		}
		g_string_append(o, "</value>\n");
		n++;
	}
	g_string_append(o, "</values>\n");
	if (n && (found || (type && name)))
		put_file(s, file, o->str, o->len);
	else if (!n && found)
		del_file(s, file);
	if (!n && !type)
		drop_dir(s, dir, store);
}

/* ---- packages ---- */

typedef struct {
	GHashTable *props, *dirs;	/* dirs: Directory -> its row { Directory, Directory_Parent, DefaultDir } */
	GPtrArray *feat, *comp, *fc, *reg, *upg;
} Pkg;

#define P(pk, name) ((const char *)g_hash_table_lookup((pk)->props, name))
#define PS(pk, name) (P(pk, name) ? P(pk, name) : "")

/* The rows of a query as vectors of n strings ("" for NULL); none if the table is missing. */
static GPtrArray *rows(LibmsiDatabase *db, const char *sql, guint n)
{
	GPtrArray *a = g_ptr_array_new_with_free_func((GDestroyNotify)g_strfreev);
	g_autoptr(LibmsiQuery) q = libmsi_query_new(db, sql, NULL);
	LibmsiRecord *r;
	guint i;

	if (q && libmsi_query_execute(q, NULL, NULL))
		while ((r = libmsi_query_fetch(q, NULL))) {
			char **v = g_new0(char *, n + 1);

			for (i = 0; i < n; i++)
				if (!(v[i] = libmsi_record_get_string(r, i + 1)))
					v[i] = g_strdup("");
			g_ptr_array_add(a, v);
			g_object_unref(r);
		}
	return a;
}

static char **row(GPtrArray *a, guint col, const char *key)
{
	guint i;

	for (i = 0; i < a->len; i++)
		if (!strcmp(((char **)a->pdata[i])[col], key))
			return a->pdata[i];
	return NULL;
}

/* The long name of "short|long", of the target part of "target:source". */
static char *long_name(const char *s)
{
	g_autofree char *t = g_strndup(s, strcspn(s, ":"));
	char *bar = strchr(t, '|');

	return g_strdup(bar ? bar + 1 : t);
}

/* A folder's path, ending in '/', as CostFinalize sets the directory properties. */
static const char *dir_of(Pkg *pk, const char *id, int depth)
{
	char **r = g_hash_table_lookup(pk->dirs, id), *path;
	g_autofree char *name = NULL;
	const char *up;
	gboolean root;

	if (P(pk, id) || !r || depth > 64)
		return P(pk, id);
	name = long_name(r[2]);
	root = !*r[1] || !strcmp(r[1], id);
	up = root ? PS(pk, "ROOTDRIVE") : dir_of(pk, r[1], depth + 1);
	path = root || !strcmp(name, ".") ? g_strdup(up ? up : "") : g_strconcat(up ? up : "", name, "/", NULL);
	g_hash_table_insert(pk->props, g_strdup(id), path);
	return path;
}

static const char *comp_key(char **c)	/* a Component row -> its GUID, or its name if it has none */
{
	return *c[1] ? c[1] : c[0];
}

/* Formats [PROPERTY], [DIRECTORY], [%ENV], [$component] (its folder) and [\c]; keeps [~]. */
static char *fmt(Pkg *pk, const char *s)
{
	GString *o = g_string_new(NULL);
	const char *e, *v;
	char **c;

	for (; *s; s = e + 1) {
		g_autofree char *in = NULL;

		if (*s != '[' || !(e = strchr(s + 1, ']'))) {
			g_string_append_c(o, *s);
			e = s;
			continue;
		}
		in = g_strndup(s + 1, e - s - 1);
		if (in[0] == '\\' || !strcmp(in, "~"))
			g_string_append(o, in[0] == '\\' ? in + 1 : "[~]");
		else if (in[0] == '%')
			g_string_append(o, (v = g_getenv(in + 1)) ? v : "");
		else if (in[0] == '$')
			g_string_append(o, (c = row(pk->comp, 0, in + 1)) && (v = dir_of(pk, c[2], 0)) ? v : "");
		else
			g_string_append(o, (v = dir_of(pk, in, 0)) ? v : "");
	}
	return g_string_free(o, FALSE);
}

static void pkg_free(Pkg *pk)
{
	if (!pk)
		return;
	g_hash_table_unref(pk->props);
	g_hash_table_unref(pk->dirs);
	g_ptr_array_unref(pk->feat);
	g_ptr_array_unref(pk->comp);
	g_ptr_array_unref(pk->fc);
	g_ptr_array_unref(pk->reg);
	g_ptr_array_unref(pk->upg);
	g_free(pk);
}
G_DEFINE_AUTOPTR_CLEANUP_FUNC(Pkg, pkg_free)

static char *reg_folder(void)
{
	const char *d = g_getenv("WEXMSI_REGISTRY"), *home = g_getenv("HOME");

	return d && *d ? g_strdup(d) : g_build_filename(home && *home ? home : g_get_home_dir(), ".wexmsi", NULL);
}

/* Opens a package read only and reads its tables; the command line's properties override its own.
   The system folders lie in a "drive" folder inside the product registry folder. */
static Pkg *pkg_open(const char *path, GHashTable *cmd)
{
	static const char *folders[][2] = {
		{ "ProgramFilesFolder", "Program Files/" }, { "ProgramFiles64Folder", "Program Files/" },
		{ "CommonFilesFolder", "Program Files/Common Files/" }, { "CommonAppDataFolder", "ProgramData/" },
		{ "WindowsFolder", "Windows/" }, { "SystemFolder", "Windows/System32/" },
	};
	g_autoptr(LibmsiDatabase) db = NULL;
	g_autoptr(GPtrArray) props = NULL, dirs = NULL;
	g_autofree char *reg = reg_folder();
	GHashTableIter it;
	gpointer k, v;
	Pkg *pk;
	guint i;

	if (!path || !g_file_test(path, G_FILE_TEST_IS_REGULAR) ||
	    !(db = libmsi_database_new(path, LIBMSI_DB_FLAGS_READONLY, NULL, NULL)))
		return NULL;
	pk = g_new0(Pkg, 1);
	pk->props = g_hash_table_new_full(g_str_hash, g_str_equal, g_free, g_free);
	pk->dirs = g_hash_table_new_full(g_str_hash, g_str_equal, g_free, (GDestroyNotify)g_strfreev);
	props = rows(db, "SELECT `Property`, `Value` FROM `Property`", 2);
	for (i = 0; i < props->len; i++)
		g_hash_table_insert(pk->props, g_strdup(((char **)props->pdata[i])[0]), g_strdup(((char **)props->pdata[i])[1]));
	dirs = rows(db, "SELECT `Directory`, `Directory_Parent`, `DefaultDir` FROM `Directory`", 3);
	for (i = 0; i < dirs->len; i++)
		g_hash_table_insert(pk->dirs, g_strdup(((char **)dirs->pdata[i])[0]), g_strdupv(dirs->pdata[i]));
	pk->feat = rows(db, "SELECT `Feature`, `Feature_Parent`, `Level` FROM `Feature`", 3);
	pk->comp = rows(db, "SELECT `Component`, `ComponentId`, `Directory_`, `Attributes`, `KeyPath` FROM `Component`", 5);
	pk->fc = rows(db, "SELECT `Feature_`, `Component_` FROM `FeatureComponents`", 2);
	pk->reg = rows(db, "SELECT `Registry`, `Root`, `Key`, `Name`, `Value`, `Component_` FROM `Registry`", 6);
	pk->upg = rows(db, "SELECT `UpgradeCode`, `VersionMin`, `VersionMax`, `Attributes`, `ActionProperty` FROM `Upgrade`", 5);
	if (!P(pk, "ROOTDRIVE"))
		g_hash_table_insert(pk->props, g_strdup("ROOTDRIVE"), g_build_filename(reg, "drive/", NULL));
	for (i = 0; i < G_N_ELEMENTS(folders); i++)
		if (!P(pk, folders[i][0]))
			g_hash_table_insert(pk->props, g_strdup(folders[i][0]), g_strconcat(P(pk, "ROOTDRIVE"), folders[i][1], NULL));
	if (!P(pk, "INSTALLLEVEL"))
		g_hash_table_insert(pk->props, g_strdup("INSTALLLEVEL"), g_strdup("1"));
	g_hash_table_iter_init(&it, cmd);
	while (g_hash_table_iter_next(&it, &k, &v)) {	/* folder properties end in '/' */
		gboolean dir = g_hash_table_contains(pk->dirs, k) || !strcmp(k, "INSTALLDIR") ||
			       !strcmp(k, "INSTALLLOCATION") || !strcmp(k, "TARGETDIR");

		g_hash_table_insert(pk->props, g_strdup(k), dir && *(char *)v && !g_str_has_suffix(v, "/") ?
				    g_strconcat(v, "/", NULL) : g_strdup(v));
	}
	g_hash_table_iter_init(&it, pk->dirs);
	while (g_hash_table_iter_next(&it, &k, NULL))
		dir_of(pk, k, 0);
	return pk;
}

/* ---- the product registry: a {PRODUCTCODE}.ini per installed product ---- */

static char *ini_path(const char *code)
{
	g_autofree char *dir = reg_folder(), *up = g_ascii_strup(code, -1), *f = g_strconcat(up, ".ini", NULL);

	return g_build_filename(dir, f, NULL);
}

static GKeyFile *product(const char *code)
{
	GKeyFile *kf = g_key_file_new();
	g_autofree char *p = ini_path(code);

	if (g_key_file_load_from_file(kf, p, G_KEY_FILE_NONE, NULL))
		return kf;
	g_key_file_unref(kf);
	return NULL;
}

static gint by_name(gconstpointer a, gconstpointer b)
{
	return strcmp(*(char **)a, *(char **)b);
}

/* Every registered product, in the order of their file names. */
static GPtrArray *products(void)
{
	GPtrArray *a = g_ptr_array_new_with_free_func((GDestroyNotify)g_key_file_unref);
	g_autoptr(GPtrArray) names = g_ptr_array_new_with_free_func(g_free);
	g_autofree char *dir = reg_folder();
	g_autoptr(GDir) d = g_dir_open(dir, 0, NULL);
	const char *n;
	GKeyFile *kf;
	guint i;

	while (d && (n = g_dir_read_name(d)))
		if (g_str_has_suffix(n, ".ini"))
			g_ptr_array_add(names, g_strndup(n, strlen(n) - 4));
	g_ptr_array_sort(names, by_name);
	for (i = 0; i < names->len; i++)
		if ((kf = product(names->pdata[i])))
			g_ptr_array_add(a, kf);
	return a;
}

static char *kget(GKeyFile *kf, const char *key)
{
	char *v = g_key_file_get_string(kf, "Product", key, NULL);

	return v ? v : g_strdup("");
}

static void write_ini(Sess *s, GKeyFile *kf)
{
	g_autofree char *code = kget(kf, "ProductCode"), *dir = reg_folder(), *ini = ini_path(code), *data = NULL;
	gsize n;

	data = g_key_file_to_data(kf, &n, NULL);
	make_dir(s, dir);
	put_file(s, ini, data, n);
}

/* ---- features and components ---- */

static GHashTable *set_new(gboolean map)	/* a set of strings, or a map of strings to strings */
{
	return g_hash_table_new_full(g_str_hash, g_str_equal, g_free, map ? g_free : NULL);
}

/* Selects a feature and its parents (parents: feature -> parent feature). */
static void add_up(GHashTable *sel, GHashTable *parents, const char *f)
{
	const char *up;

	for (; f && *f && !g_hash_table_contains(sel, f) &&
	       g_hash_table_lookup_extended(parents, f, NULL, (gpointer *)&up); f = up)
		g_hash_table_add(sel, g_strdup(f));
}

/* Unselects a feature and its children. */
static void del_down(GHashTable *sel, GHashTable *parents, const char *f)
{
	GHashTableIter it;
	gpointer k, v;

	if (!g_hash_table_remove(sel, f))
		return;
	g_hash_table_iter_init(&it, parents);
	while (g_hash_table_iter_next(&it, &k, &v))
		if (!strcmp(v, f))
			del_down(sel, parents, k);
}

/* Applies ADDLOCAL and REMOVE (comma lists, or ALL) to sel; returns the name of an unknown feature. */
static char *apply(GHashTable *sel, GHashTable *parents, GHashTable *cmd)
{
	GHashTableIter it;
	gpointer f;
	int k, i;

	for (k = 0; k < 2; k++) {
		const char *list = g_hash_table_lookup(cmd, k ? "REMOVE" : "ADDLOCAL");
		g_auto(GStrv) names = g_strsplit(list ? list : "", ",", -1);

		for (i = 0; names[i]; i++) {
			g_strstrip(names[i]);
			if (!g_ascii_strcasecmp(names[i], "ALL")) {
				g_hash_table_iter_init(&it, parents);
				while (g_hash_table_iter_next(&it, &f, NULL))
					k ? (void)g_hash_table_remove(sel, f) : add_up(sel, parents, f);
			} else if (*names[i] && !g_hash_table_contains(parents, names[i]))
				return g_strdup(names[i]);
			else if (*names[i])
				k ? del_down(sel, parents, names[i]) : add_up(sel, parents, names[i]);
		}
	}
	return NULL;
}

/* Whether a feature is in the default selection: 1 <= Level <= INSTALLLEVEL, its parents too. */
static gboolean by_level(Pkg *pk, const char *f, int max, int depth)
{
	char **r = row(pk->feat, 0, f);
	int lv = r ? atoi(r[2]) : 0;

	return lv >= 1 && lv <= max && (!*r[1] || depth > 64 || by_level(pk, r[1], max, depth + 1));
}

/* A component's key path as MsiLocateComponent gives it: "02:\Key\Name" for a registry value,
   else its folder. */
static char *comp_path(Pkg *pk, char **c)
{
	int attr = atoi(c[3]);
	const char *dir = dir_of(pk, c[2], 0);
	char **r;

	if ((attr & COMP_REGKEYPATH) && (r = row(pk->reg, 0, c[4]))) {
		g_autofree char *key = fmt(pk, r[2]), *name = fmt(pk, r[3]);

		return g_strdup_printf("%02d:\\%s\\%s", (atoi(r[1]) < 0 ? 2 : atoi(r[1])) + (attr & COMP_64BIT ? 20 : 0), key, name);
	}
	return g_strdup(dir ? dir : "");
}

/* Writes one Registry row { Registry, Root, Key, Name, Value, Component_ } into Mono's registry and
   notes it in done as "root\tkey\tname" ("root\tkey" for a key alone). Values: #123 a DWORD,
   #xA0B1 binary, #%s an expandable string, ##s a string that starts with #, a[~]b a multi-string. */
static void reg_row(Sess *s, Pkg *pk, char **r, GPtrArray *done)
{
	int root = atoi(r[1]) < 0 ? 2 : atoi(r[1]), i, j;
	g_autofree char *key = fmt(pk, r[2]), *name = fmt(pk, r[3]), *val = fmt(pk, r[4]), *num = NULL;
	g_auto(GStrv) multi = NULL;
	char *one[2] = { val, NULL }, **data = one;
	const char *type = "string";

	if (!*r[4] && (!strcmp(name, "+") || !strcmp(name, "-") || !strcmp(name, "*"))) {
		reg_set(s, root, key, NULL, "key", NULL);
		g_ptr_array_add(done, g_strdup_printf("%d\t%s", root, key));
		return;
	}
	if (!strncmp(val, "##", 2))
		one[0] = val + 1;
	else if (!strncmp(val, "#%", 2))
		type = "expand", one[0] = val + 2;
	else if (!g_ascii_strncasecmp(val, "#x", 2)) {
		g_autoptr(GByteArray) b = g_byte_array_new();

		for (i = 2; g_ascii_isxdigit(val[i]) && g_ascii_isxdigit(val[i + 1]); i += 2) {
			guint8 x = g_ascii_xdigit_value(val[i]) << 4 | g_ascii_xdigit_value(val[i + 1]);

			g_byte_array_append(b, &x, 1);
		}
		type = "bytearray", one[0] = num = g_base64_encode(b->data, b->len);
	} else if (val[0] == '#')
		type = "int", one[0] = num = g_strdup_printf("%d", (gint32)(guint32)g_ascii_strtoll(val + 1, NULL, 10));
	else if (strstr(val, "[~]")) {
		multi = g_strsplit(val, "[~]", -1);
		for (i = j = 0; multi[i]; i++)
			if (*multi[i])
				multi[j++] = multi[i];
			else
				g_free(multi[i]);
		multi[j] = NULL;
		type = "string-array", data = multi;
	}
	reg_set(s, root, key, name, type, data);
	g_ptr_array_add(done, g_strdup_printf("%d\t%s\t%s", root, key, name));
}

/* Installs the components that the features in sel need and that kf does not hold yet: writes their
   Registry rows and records them in kf. With s NULL it only counts the progress steps. */
static guint add_components(Sess *s, Pkg *pk, GKeyFile *kf, GHashTable *sel)
{
	g_autoptr(GHashTable) seen = g_hash_table_new(g_str_hash, g_str_equal);
	guint i, j, n = 0;

	for (i = 0; i < pk->fc->len && !(s && s->cancelled); i++) {
		char **f = pk->fc->pdata[i], **c = row(pk->comp, 0, f[1]), **r;
		g_autoptr(GPtrArray) done = g_ptr_array_new_with_free_func(g_free);
		g_autofree char *path = NULL;

		if (!c || !g_hash_table_contains(sel, f[0]) || !g_hash_table_add(seen, (char *)comp_key(c)) ||
		    g_key_file_has_key(kf, "Components", comp_key(c), NULL))
			continue;
		for (j = 0; j < pk->reg->len; j++)
			if (!strcmp((r = pk->reg->pdata[j])[5], c[0]) && ++n && s && !tick(s))
				reg_row(s, pk, r, done);
		n++;
		if (!s || s->cancelled)
			continue;
		path = comp_path(pk, c);
		g_key_file_set_string(kf, "Components", comp_key(c), path);
		g_key_file_set_string_list(kf, "Registry", comp_key(c), (const char *const *)done->pdata, done->len);
		tick(s);
	}
	return n;
}

/* Removes the components of kf that no feature in keep needs (all of them for keep NULL): deletes the
   registry values that they wrote and forgets them. With s NULL it only counts the progress steps. */
static guint remove_components(Sess *s, GKeyFile *kf, GHashTable *keep)
{
	g_autoptr(GHashTable) need = set_new(FALSE);
	g_auto(GStrv) comps = g_key_file_get_keys(kf, "Components", NULL, NULL);
	GHashTableIter it;
	gpointer f;
	gsize i, j, nv;
	guint n = 0;

	g_hash_table_iter_init(&it, keep ? keep : need);
	while (g_hash_table_iter_next(&it, &f, NULL)) {
		g_auto(GStrv) list = g_key_file_get_string_list(kf, "FeatureComponents", f, NULL, NULL);

		for (i = 0; list && list[i]; i++)
			g_hash_table_add(need, g_strdup(list[i]));
	}
	for (i = 0; comps && comps[i] && !(s && s->cancelled); i++) {
		g_auto(GStrv) vals = NULL;

		if (g_hash_table_contains(need, comps[i]))
			continue;
		vals = g_key_file_get_string_list(kf, "Registry", comps[i], &nv, NULL);
		n += nv + 1;
		for (j = 0; s && j < nv && !tick(s); j++) {
			g_auto(GStrv) p = g_strsplit(vals[j], "\t", 3);

			if (p[0] && p[1])
				reg_set(s, atoi(p[0]), p[1], p[2], NULL, NULL);
		}
		if (s && !s->cancelled) {
			g_key_file_remove_key(kf, "Components", comps[i], NULL);
			g_key_file_remove_key(kf, "Registry", comps[i], NULL);
			tick(s);
		}
	}
	return n;
}

/* Records the features in sel, in the package's order, as the installed ones. */
static void set_features(GKeyFile *kf, GHashTable *sel)
{
	g_auto(GStrv) all = g_key_file_get_keys(kf, "Features", NULL, NULL);
	g_autoptr(GPtrArray) on = g_ptr_array_new();
	int i;

	for (i = 0; all && all[i]; i++)
		if (g_hash_table_contains(sel, all[i]))
			g_ptr_array_add(on, all[i]);
	g_key_file_set_string_list(kf, "Product", "Features", (const char *const *)on->pdata, on->len);
}

/* ---- operations ---- */

static void done_line(Sess *s, GKeyFile *kf, const char *verb)
{
	g_autofree char *name = kget(kf, "ProductName"), *ver = kget(kf, "VersionString"),
		*lang = kget(kf, "Language"), *pub = kget(kf, "Publisher");

	note(s, FALSE, "Windows Installer %s the product. Product Name: %s. Product Version: %s. Product Language: %s. "
	     "Manufacturer: %s. Installation success or error status: 0.", verb, name, ver, lang, pub);
}

/* Uninstalls a registered product within an operation; FALSE if cancelled. */
static gboolean uninstall(Sess *s, GKeyFile *kf)
{
	g_autofree char *code = kget(kf, "ProductCode"), *name = kget(kf, "ProductName"),
		*loc = kget(kf, "InstallLocation"), *ini = ini_path(code);
	g_autofree char *d = g_strndup(loc, strlen(loc) - g_str_has_suffix(loc, "/")), *up = g_path_get_dirname(d);

	if (action(s, "RemoveRegistryValues", "Removing system registry values") ||
	    (remove_components(s, kf, NULL), s->cancelled) || action(s, "RemoveFolders", "Removing folders"))
		return FALSE;
	if (*d)
		drop_dir(s, d, up);
	if (action(s, "UnpublishFeatures", "Unpublishing Product Features") ||
	    action(s, "UnpublishProduct", "Unpublishing product information") || tick(s))
		return FALSE;
	del_file(s, ini);
	done_line(s, kf, "removed");
	info(s, "Product: %s -- Removal completed successfully.", name);
	return TRUE;
}

static int bad_feature(Sess *s, const char *f)
{
	note(s, FALSE, "Note: 1: 2711 2: %s", f);
	ui(s, M_ERROR, "The installer has encountered an unexpected error installing this package. This may indicate "
	   "a problem with this package. The error code is 2711. The arguments are: %s, , ", f);
	return sess_end(s, E_FAILURE);
}

static gboolean in_range(const char *v, char **u)	/* u: an Upgrade row */
{
	int attr = atoi(u[3]), a = *u[1] ? vcmp(v, u[1]) : 1, b = *u[2] ? vcmp(v, u[2]) : -1;

	return (a > 0 || (a == 0 && (attr & UPG_MININCLUSIVE))) && (b < 0 || (b == 0 && (attr & UPG_MAXINCLUSIVE)));
}

/* A first install of a package, after the removal of the older products that its Upgrade table names. */
static int install(Pkg *pk, GHashTable *cmd, const char *path, const char *cmdline)
{
	const char *code = P(pk, "ProductCode"), *ver = PS(pk, "ProductVersion"), *up = PS(pk, "UpgradeCode"),
		*name = PS(pk, "ProductName"), *loc = P(pk, "INSTALLDIR") ? P(pk, "INSTALLDIR") :
		P(pk, "INSTALLLOCATION") ? P(pk, "INSTALLLOCATION") : g_hash_table_lookup(cmd, "TARGETDIR") ? P(pk, "TARGETDIR") : "";
	g_autoptr(GHashTable) parents = set_new(TRUE), sel = set_new(FALSE);
	g_autoptr(GPtrArray) all = products(), old = g_ptr_array_new();
	g_autoptr(GKeyFile) kf = g_key_file_new();
	g_autofree char *bad = NULL, *src = g_path_get_dirname(path), *date = now("%Y%m%d"),
		*dir = g_strndup(loc, strlen(loc) - g_str_has_suffix(loc, "/"));
	const char *info_keys[][2] = {
		{ "ProductCode", code }, { "ProductName", name }, { "VersionString", ver }, { "UpgradeCode", up },
		{ "Publisher", PS(pk, "Manufacturer") }, { "Language", PS(pk, "ProductLanguage") },
		{ "InstallLocation", loc }, { "LocalPackage", path }, { "PackageName", path + strlen(src) + 1 },
		{ "InstallSource", src }, { "InstallDate", date },
	};
	Sess *s = sess_begin(cmdline);
	guint i, j, total = 1;
	int v[3] = { 0, 0, 0 };

	if (s->logfail)
		return sess_end(s, E_LOG);
	for (i = 0; i < pk->feat->len; i++) {
		char **f = pk->feat->pdata[i];

		g_hash_table_insert(parents, g_strdup(f[0]), g_strdup(f[1]));
		if (!g_hash_table_contains(cmd, "ADDLOCAL") && by_level(pk, f[0], atoi(P(pk, "INSTALLLEVEL")), 0))
			g_hash_table_add(sel, g_strdup(f[0]));
	}
	if ((bad = apply(sel, parents, cmd)))
		return bad_feature(s, bad);
	if (!g_hash_table_size(sel)) {
		note(s, FALSE, "No feature is selected: nothing to install.");
		return sess_end(s, OK);
	}
	for (j = 0; j < all->len; j++) {	/* FindRelatedProducts */
		g_autofree char *oc = kget(all->pdata[j], "ProductCode"), *ou = kget(all->pdata[j], "UpgradeCode"),
			*ov = kget(all->pdata[j], "VersionString");
		gboolean rm = FALSE;

		for (i = 0; i < pk->upg->len && g_ascii_strcasecmp(oc, code); i++) {
			char **u = pk->upg->pdata[i];

			if (g_ascii_strcasecmp(ou, u[0]) || !in_range(ov, u))
				continue;
			note(s, FALSE, "FindRelatedProducts: Found application: %s", oc);
			if (*u[4])
				g_hash_table_insert(pk->props, g_strdup(u[4]), g_strconcat(PS(pk, u[4]), *PS(pk, u[4]) ? ";" : "", oc, NULL));
			rm |= !(atoi(u[3]) & UPG_ONLYDETECT);
		}
		if (rm)
			g_ptr_array_add(old, all->pdata[j]);
		else if (*up && !g_ascii_strcasecmp(ou, up) && !vcmp(ov, ver) && g_ascii_strcasecmp(oc, code)) {
			note(s, FALSE, "Product %s of the same version is installed.", oc);
			ui(s, M_ERROR, "Another version of this product is already installed.  Installation of this version "
			   "cannot continue.  To configure or remove the existing version of this product, use Add/Remove "
			   "Programs on the Control Panel.");
			return sess_end(s, E_VERSION);
		}
	}
	for (i = 0; i < G_N_ELEMENTS(info_keys); i++)
		g_key_file_set_string(kf, "Product", info_keys[i][0], info_keys[i][1]);
	sscanf(ver, "%d.%d.%d", &v[0], &v[1], &v[2]);
	g_key_file_set_integer(kf, "Product", "Version", v[0] << 24 | v[1] << 16 | v[2]);
	for (i = 0; i < old->len; i++)
		total += remove_components(NULL, old->pdata[i], NULL) + 1;
	ui(s, M_PROGRESS, "1: 0 2: %u 3: 0 4: 0", total + add_components(NULL, pk, kf, sel));
	if (action(s, "InstallValidate", "Validating install") ||
	    (old->len && action(s, "RemoveExistingProducts", "Removing applications")))
		goto cancel;
	for (i = 0; i < old->len; i++)
		if (!uninstall(s, old->pdata[i]))
			goto cancel;
	if (action(s, "CreateFolders", "Creating folders"))
		goto cancel;
	make_dir(s, dir);
	if (action(s, "WriteRegistryValues", "Writing system registry values") ||
	    (add_components(s, pk, kf, sel), s->cancelled) || action(s, "RegisterProduct", "Registering product"))
		goto cancel;
	if (action(s, "PublishFeatures", "Publishing Product Features"))
		goto cancel;
	for (i = 0; i < pk->feat->len; i++) {
		char **f = pk->feat->pdata[i];
		g_autoptr(GPtrArray) comps = g_ptr_array_new();

		for (j = 0; j < pk->fc->len; j++) {
			char **fc = pk->fc->pdata[j], **c = row(pk->comp, 0, fc[1]);

			if (c && !strcmp(fc[0], f[0]))
				g_ptr_array_add(comps, (char *)comp_key(c));
		}
		g_key_file_set_string(kf, "Features", f[0], f[1]);
		g_key_file_set_string_list(kf, "FeatureComponents", f[0], (const char *const *)comps->pdata, comps->len);
	}
	set_features(kf, sel);
	if (action(s, "PublishProduct", "Publishing product information") || tick(s))
		goto cancel;
	write_ini(s, kf);
	done_line(s, kf, "installed");
	info(s, "Product: %s -- Installation completed successfully.", name);
	return sess_end(s, OK);
cancel:
	info(s, "Product: %s -- Installation operation failed.", name);
	return sess_end(s, E_USEREXIT);
}

/* Maintenance of a registered product: ADDLOCAL and REMOVE change its features; REMOVE=ALL, the
   state INSTALLSTATE_ABSENT or the removal of every feature uninstalls it. Without pk the package is
   opened from LocalPackage, when features are added. */
static int configure(GKeyFile *kf, Pkg *pk, GHashTable *cmd, int state, const char *cmdline)
{
	g_autofree char *name = kget(kf, "ProductName"), *src = kget(kf, "LocalPackage"), *bad = NULL;
	g_auto(GStrv) feats = g_key_file_get_keys(kf, "Features", NULL, NULL),
		on = g_key_file_get_string_list(kf, "Product", "Features", NULL, NULL);
	g_autoptr(GHashTable) parents = set_new(TRUE), sel = set_new(FALSE);
	g_autoptr(Pkg) own = NULL;
	const char *rem = g_hash_table_lookup(cmd, "REMOVE");
	gboolean off = state == S_ABSENT || (rem && !g_ascii_strcasecmp(rem, "ALL")), grow = FALSE;
	Sess *s = sess_begin(cmdline);
	int i;

	if (s->logfail)
		return sess_end(s, E_LOG);
	for (i = 0; feats && feats[i]; i++)
		g_hash_table_insert(parents, g_strdup(feats[i]), g_key_file_get_string(kf, "Features", feats[i], NULL));
	for (i = 0; on && on[i]; i++)
		g_hash_table_add(sel, g_strdup(on[i]));
	if (!off && (bad = apply(sel, parents, cmd)))
		return bad_feature(s, bad);
	for (i = 0; feats && feats[i]; i++)
		grow |= g_hash_table_contains(sel, feats[i]) && !(on && g_strv_contains((const char *const *)on, feats[i]));
	if (off || !g_hash_table_size(sel)) {
		ui(s, M_PROGRESS, "1: 0 2: %u 3: 0 4: 0", remove_components(NULL, kf, NULL) + 1);
		if (action(s, "InstallValidate", "Validating install") || !uninstall(s, kf))
			goto cancel;
		return sess_end(s, OK);
	}
	if (grow && !pk && !(pk = own = pkg_open(src, cmd))) {
		ui(s, M_ERROR, "The installation source for this product is not available.  Verify that the source "
		   "exists and that you can access it.");
		return sess_end(s, E_SOURCE);
	}
	ui(s, M_PROGRESS, "1: 0 2: %u 3: 0 4: 0", remove_components(NULL, kf, sel) + (grow ? add_components(NULL, pk, kf, sel) : 0) + 1);
	if (action(s, "InstallValidate", "Validating install") ||
	    action(s, "RemoveRegistryValues", "Removing system registry values") ||
	    (remove_components(s, kf, sel), s->cancelled) ||
	    action(s, "WriteRegistryValues", "Writing system registry values") ||
	    (grow && (add_components(s, pk, kf, sel), s->cancelled)) ||
	    action(s, "PublishFeatures", "Publishing Product Features") || tick(s))
		goto cancel;
	set_features(kf, sel);
	write_ini(s, kf);
	done_line(s, kf, "reconfigured");
	info(s, "Product: %s -- Configuration completed successfully.", name);
	return sess_end(s, OK);
cancel:
	info(s, "Product: %s -- Configuration failed.", name);
	return sess_end(s, E_USEREXIT);
}

API unsigned int MsiInstallProductW(const wchar *wpath, const wchar *wcmd)
{
	g_autofree char *path = u8(wpath), *cmdline = u8(wcmd), *full = NULL;
	g_autoptr(GHashTable) cmd = NULL;
	g_autoptr(GKeyFile) kf = NULL;
	g_autoptr(Pkg) pk = NULL;
	int rc;

	if (!path)
		return E_PARAM;
	if (!g_mutex_trylock(&busy))
		return E_RUNNING;
	cmd = parse_cmd(cmdline);
	full = g_canonicalize_filename(path, NULL);
	if (!(pk = pkg_open(full, cmd)) || !is_guid(P(pk, "ProductCode"))) {
		Sess *s = sess_begin(cmdline);

		note(s, FALSE, "Note: 1: 2203 2: %s", full);
		ui(s, M_ERROR, "This installation package could not be opened.  Verify that the package exists and that "
		   "you can access it, or contact the application vendor to verify that this is a valid Windows Installer package.");
		rc = sess_end(s, s->logfail ? E_LOG : E_PACKAGE);
	} else if ((kf = product(P(pk, "ProductCode"))))
		rc = configure(kf, pk, cmd, S_DEFAULT, cmdline);
	else
		rc = install(pk, cmd, full, cmdline);
	g_mutex_unlock(&busy);
	return rc;
}

API unsigned int MsiConfigureProductExW(const wchar *wcode, int level, int state, const wchar *wcmd)
{
	g_autofree char *code = u8(wcode), *cmdline = u8(wcmd);
	g_autoptr(GHashTable) cmd = NULL;
	g_autoptr(GKeyFile) kf = NULL;
	int rc;

	(void)level;
	if (!is_guid(code))
		return E_PARAM;
	if (!(kf = product(code)))
		return E_PRODUCT;
	if (!g_mutex_trylock(&busy))
		return E_RUNNING;
	cmd = parse_cmd(cmdline);
	rc = configure(kf, NULL, cmd, state, cmdline);
	g_mutex_unlock(&busy);
	return rc;
}

/* ---- queries ---- */

API unsigned int MsiEnumRelatedProductsW(const wchar *wup, unsigned int reserved, int index, wchar *buf)
{
	g_autofree char *up = u8(wup);
	g_autoptr(GPtrArray) all = NULL;
	guint j;
	int n = 0;

	if (!is_guid(up) || reserved || index < 0 || !buf)
		return E_PARAM;
	all = products();
	for (j = 0; j < all->len; j++) {
		g_autofree char *ou = kget(all->pdata[j], "UpgradeCode"), *oc = kget(all->pdata[j], "ProductCode");
		guint32 len = 39;

		if (!g_ascii_strcasecmp(ou, up) && n++ == index)
			return put_string(oc, buf, &len);
	}
	return E_NO_MORE;
}

API int MsiQueryProductStateW(const wchar *wcode)
{
	g_autofree char *code = u8(wcode);
	g_autoptr(GKeyFile) kf = NULL;

	if (!is_guid(code))
		return S_INVALIDARG;
	return (kf = product(code)) ? S_DEFAULT : S_UNKNOWN;
}

API int MsiQueryFeatureStateW(const wchar *wcode, const wchar *wfeat)
{
	g_autofree char *code = u8(wcode), *feat = u8(wfeat);
	g_autoptr(GKeyFile) kf = NULL;
	g_auto(GStrv) on = NULL;

	if (!is_guid(code) || !feat)
		return S_INVALIDARG;
	if (!(kf = product(code)))
		return S_UNKNOWN;
	on = g_key_file_get_string_list(kf, "Product", "Features", NULL, NULL);
	return on && g_strv_contains((const char *const *)on, feat) ? S_LOCAL :
	       g_key_file_has_key(kf, "Features", feat, NULL) ? S_ABSENT : S_UNKNOWN;
}

API unsigned int MsiGetProductInfoW(const wchar *wcode, const wchar *wprop, wchar *buf, guint32 *len)
{
	static const char *known[] = { "VersionString", "Version", "ProductName", "InstallLocation", "LocalPackage",
		"PackageName", "InstallSource", "InstallDate", "Publisher", "Language", "UpgradeCode", NULL };
	g_autofree char *code = u8(wcode), *prop = u8(wprop), *val = NULL;
	g_autoptr(GKeyFile) kf = NULL;

	if (!is_guid(code) || !prop || (buf && !len))
		return E_PARAM;
	if (!(kf = product(code)))
		return E_PRODUCT;
	if (!strcmp(prop, "InstalledProductName"))
		strcpy(prop, "ProductName");
	if (!g_strv_contains(known, prop))
		return E_PROPERTY;
	val = kget(kf, prop);
	return put_string(val, buf, len);
}

API int MsiLocateComponentW(const wchar *wcomp, wchar *buf, guint32 *len)
{
	g_autofree char *comp = u8(wcomp);
	g_autoptr(GPtrArray) all = NULL;
	guint j;
	int i;

	if (!is_guid(comp) || (buf && !len))
		return S_INVALIDARG;
	all = products();
	for (j = 0; j < all->len; j++) {
		g_auto(GStrv) keys = g_key_file_get_keys(all->pdata[j], "Components", NULL, NULL);

		for (i = 0; keys && keys[i]; i++)
			if (!g_ascii_strcasecmp(keys[i], comp)) {
				g_autofree char *path = g_key_file_get_string(all->pdata[j], "Components", keys[i], NULL);

				return put_string(path ? path : "", buf, len) == E_MORE ? S_MOREDATA : S_LOCAL;
			}
	}
	return S_UNKNOWN;
}

/* ---- UI and log settings ---- */

API void *MsiSetExternalUIW(UIHandler handler, unsigned int filter, void *context)
{
	UIHandler old = ui_handler;

	ui_handler = handler;
	ui_filter = filter;
	ui_context = context;
	return (void *)old;
}

API unsigned int MsiSetInternalUI(unsigned int level, void **hwnd)
{
	unsigned int old = ui_level;
	void *w = ui_window;

	if (level)	/* INSTALLUILEVEL_NOCHANGE is 0 */
		ui_level = level;
	if (hwnd) {
		ui_window = *hwnd;
		*hwnd = w;
	}
	return old;
}

/* Every later operation appends to the log file; without the append attribute it starts empty now. */
API unsigned int MsiEnableLogW(unsigned int mode, const wchar *wpath, unsigned int attrs)
{
	char *path = u8(wpath);
	FILE *f;

	g_free(log_path);
	log_path = NULL;
	if (!mode || !path || !*path) {
		g_free(path);
		return OK;
	}
	if ((f = fopen(path, attrs & 1 ? "a" : "w")))
		fclose(f);
	log_path = path;
	return OK;
}
